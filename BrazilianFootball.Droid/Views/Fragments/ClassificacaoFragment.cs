/*
 * Shows the championship standings screen for the main view model, inflating a bound layout and
 * then wiring two user actions on it. Pulling down refreshes the standings through the view model,
 * stops the spinner and reports the outcome with a toast. Tapping a row opens the team screen for
 * the team at that row's position. Both handlers reach the view model through _MainViewModel,
 * which casts the base ViewModel, so it must be a MainViewModel.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using AndroidX.SwipeRefreshLayout.Widget;
using Android.Views;
using Android.Widget;
using BrazilianFootball.Core;
using BrazilianFootball.Core.ViewModel;
using BrazilianFootball.Droid;
using Firebase.Analytics;
using MvvmCross.Base;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Xamarin.Essentials;


namespace BrazilianFootball.Droid.Views.Fragments
{
    [MvxFragmentPresentation(ViewModelType = typeof(MainViewModel))]
    [Register("brazilianfootball.droid.views.fragments.ClassificacaoFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class ClassificacaoFragment : MvxFragment
    {
        /// <summary>
        /// Set in SetEvents; stays null when the layout has no refresh view, and then no refresh
        /// handler is attached.
        /// </summary>
        SwipeRefreshLayout swipeRefresh;

        public MainViewModel _MainViewModel
        {
            get { return (MainViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

             var view = this.BindingInflate(Resource.Layout.ClassificacaoFragment, null);

            if (view != null)
            {
                // Events are wired only when inflation returned a view.
                SetEvents(view);
            }

            return view;
        }

        private void SetEvents(View view)
        {
            // Any exception here is swallowed. For example, a missing list view fails at the
            // ItemClick line, and the swipe refresh setup after it is then skipped as well.
            try
            {
                var listView = view.FindViewById<ListView>(Resource.Id.classificacaoListview);
                listView.ItemClick += ClassificacaoListView_ItemClick;

                swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
               

                if (swipeRefresh != null)
                {
                    swipeRefresh.SetColorSchemeColors(Color.ParseColor("#3060F4"));

                    swipeRefresh.Refresh += SwipeRefresh_Refresh;
                }
            }
            catch(Exception)
            {

            }
           
        }

        /// <summary>
        /// Reads the saved championship again on every pull, so the standings follow a setting
        /// changed elsewhere. The online flag is passed through so the view model can decide how to
        /// fetch.
        /// </summary>
        private async void SwipeRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "TableUpdateClick", this.Context);

                var campeonatoString =  await _MainViewModel.BuscaCampeonatoSettingAsync();
               
                // Connectivity is sampled once, before the fetch. The toast below reports this
                // earlier value even if the connection changes while the fetch runs.
                var online = Util.NetWorkAvailable();

                await _MainViewModel.BuscaClassificacaoAsync(campeonatoString, true, online);

                // The spinner is stopped here and in the catch block, so it does not keep spinning
                // after a failed refresh.
                swipeRefresh.Refreshing = false;

                if (online)
                {
                    Toast.MakeText(Android.App.Application.Context, "Classificação atualizada!", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Android.App.Application.Context, "Sem conexão com a internet!", ToastLength.Short).Show();
                }
            }
            catch (Exception)
            {
                swipeRefresh.Refreshing = false;
                Toast.MakeText(Android.App.Application.Context, "Erro ao atualizar...", ToastLength.Short).Show();
            }
        }

        private void ClassificacaoListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Assumes the list rows match the Classificacao order one to one. The "Pn" extra
                // is required as the string "false" because TimeActivity parses it with
                // Boolean.Parse.
                var time = _MainViewModel.Classificacao[e.Position];

                Intent novaTimeIntent = new Intent(Context, typeof(TimeActivity));
                // The team's N value becomes the TimeItem extra, which TimeActivity uses as its
                // title and as the key for loading the team's data.
                novaTimeIntent.PutExtra("TimeItem", time.N);
                novaTimeIntent.PutExtra("Pn", "false");
                StartActivity(novaTimeIntent);
            }
            catch (Exception)
            {

            }
        }

    }
}

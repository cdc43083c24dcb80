/*
 * Shows the top-scorer list of the main screen, bound through MvvmCross to MainViewModel.
 * OnCreateView inflates the bound layout, then wires the list's adapter and the pull-to-refresh
 * gesture. The refresh handler reads the championship from settings, reloads scorers through the
 * view model and reports the outcome with a toast. The nested adapter draws every row with the
 * table_artilheiros template.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using BrazilianFootball.Core;
using BrazilianFootball.Core.Model;
using BrazilianFootball.Core.ViewModel;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Binding;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;

namespace BrazilianFootball.Droid.Views.Fragments
{
    [global::Android.Runtime.Preserve(AllMembers = true)]
    [MvxFragmentPresentation(typeof(MainViewModel))]
    [global::Android.Runtime.Register("brazilianfootball.droid.views.fragments.EstatisticasFragment")]
    public class EstatisticasFragment : MvxFragment
    {
        private SwipeRefreshLayout swipeRefresh;
        /// <summary>
        /// Casts the MvvmCross ViewModel. A view model of another type throws here, so every use
        /// below expects a MainViewModel.
        /// </summary>
        public MainViewModel _MainViewModel { get => (MainViewModel)ViewModel; set => ViewModel = value; }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflates with binding so the layout's bindings attach to this fragment's binding
            // context. No parent is passed, so the view is not attached here.
            View view = this.BindingInflate(Resource.Layout.fragment_estatisticas, null);
            if (view != null)
            {
                SetEvents(view);
            }
            return view;
        }
        private void SetEvents(View view)
        {
            try
            {
                var listView = view.FindViewById<MvxListView>(Resource.Id.artilheirosListView);
                // The adapter shares the fragment's binding context, so rows bind to the same data
                // as the layout. If the list view id is missing, this line throws and the catch
                // also skips the refresh wiring below.
                listView.Adapter = new CustomAdapter(Activity, (IMvxAndroidBindingContext)BindingContext);
                swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresh1);
                if (swipeRefresh != null)
                {
                    swipeRefresh.SetColorSchemeColors(Color.ParseColor("#3060F4"));
                    swipeRefresh.Refresh += SwipeRefresh_Refresh;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// This is async void because it is an event handler. Nothing awaits it, so every exception
        /// has to be caught inside.
        /// </summary>
        private async void SwipeRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "StatisticsUpdateClick", this.Context);
                var campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();
                // Connectivity is sampled once, so the reload and the toast below see the same
                // state.
                bool online = Util.NetWorkAvailable();
                await _MainViewModel.BuscaArtilheirosAsync(campeonato, true, online);
                // The spinner is stopped both here and in the catch; on either path it would
                // otherwise keep spinning.
                swipeRefresh.Refreshing = false;
                if (online)
                {
                    Toast.MakeText(global::Android.App.Application.Context, $"Artilharia atualizada!", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(global::Android.App.Application.Context, $"Sem conexão com a internet!", ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                swipeRefresh.Refreshing = false;
                Toast.MakeText(global::Android.App.Application.Context, $"Erro ao atualizar...", ToastLength.Short).Show();
            }
        }
        public class CustomAdapter : MvxAdapter
        {
            Context _context;

            public CustomAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
            {
                _context = context;
            }

            /// <summary>
            /// Returns the position itself, so no two rows report the same view type.
            /// </summary>
            public override int GetItemViewType(int position)
            {
                return position;
            }

            protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
            {
                // Replaces whatever template id the list passes, so every row uses
                // table_artilheiros.
                templateId = Resource.Layout.table_artilheiros;
                return base.GetBindableView(convertView, dataContext, parent, templateId);
            }
        }
    }
}

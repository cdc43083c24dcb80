/*
 * Shows the news list of the main screen and keeps it current. OnCreateView fills the list once,
 * from the view model's news or from an offline source when none are loaded, and then wires taps
 * and pull-to-refresh. A refresh reloads news through MainViewModel and rebuilds the adapter from
 * its Noticias collection. A tap serializes the chosen item to JSON and opens NoticiaItemActivity.
 * The nested adapter inflates rows from table_noticias and loads each picture from its URL with
 * FFImageLoading.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using BrazilianFootball.Core;
using BrazilianFootball.Core.Model;
using BrazilianFootball.Core.ViewModel;
using FFImageLoading;
using FFImageLoading.Views;
using Newtonsoft.Json;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using Android.OS;
using System.Collections.ObjectModel;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace BrazilianFootball.Droid.Views.Fragments
{
    [global::Android.Runtime.Preserve(AllMembers = true)]
    [MvxFragmentPresentation(typeof(MainViewModel))]
    [global::Android.Runtime.Register("brazilianfootball.droid.views.fragments.NoticiasFragment")]
    public class NoticiasFragment : MvxFragment
    {
        /// <summary>
        /// These fields hold the inflated view, the current adapter and the refresh control, which
        /// are shared between setup and the refresh handler.
        /// </summary>
        View view;
        CustomAdapter adapter;
        SwipeRefreshLayout swipeRefresh;
        public MainViewModel _MainViewModel { get => (MainViewModel)ViewModel; set => ViewModel = value; }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            view = this.BindingInflate(Resource.Layout.fragment_noticias, null);
            if (view != null)
            {
                // Loading starts before events are wired. CarregaNoticias is async void and
                // returns at its first await, so the list may fill after OnCreateView has
                // returned.
                CarregaNoticias(view);
                SetEvents(view);
            }
            return view;
        }
        public async void CarregaNoticias(View view)
        {
            try
            {
                ObservableCollection<Noticia> noticias = new ObservableCollection<Noticia>();
                // When the bound view model has no news yet, a new MainViewModel replaces the
                // fragment's ViewModel and news are read with BuscaNoticiasOffline. Later code
                // reads Noticias from that replacement.
                if (_MainViewModel.Noticias == null)
                {
                    _MainViewModel = new MainViewModel();
                    noticias = await _MainViewModel.BuscaNoticiasOffline();
                }
                else
                {
                    noticias = _MainViewModel.Noticias;
                }
                // A null or empty result leaves the list without an adapter.
                if (noticias != null && noticias.Count > 0 && view != null)
                {
                    ListView listView = view.FindViewById<ListView>(Resource.Id.noticiasListView);
                    adapter = new CustomAdapter(Activity, noticias);
                    listView.Adapter = adapter;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Rebuilds the adapter from the view model's current Noticias. The list is looked up
        /// through the activity rather than the fragment's view, so it must be part of the
        /// activity's current layout.
        /// </summary>
        public void RefreshListViewNoticias()
        {
            adapter = new CustomAdapter(this.Activity, _MainViewModel.Noticias);
            ListView listView = Activity.FindViewById<ListView>(Resource.Id.noticiasListView);
            adapter.NotifyDataSetChanged();
            listView.Adapter = adapter;
        }
        private void SetEvents(View view)
        {
            try
            {
                ListView listView = view.FindViewById<ListView>(Resource.Id.noticiasListView);
                if (listView != null)
                {
                    listView.ItemClick += noticiasListView_ItemClick;
                }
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
        /// The order matters: news are reloaded before the adapter is rebuilt, so the new adapter
        /// reads the updated collection. The spinner is stopped on both the success path and the
        /// error path.
        /// </summary>
        private async void SwipeRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "NewsUpdateClick", this.Context);
                View view = this.BindingInflate(Resource.Layout.fragment_noticias, null);
                var campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();
                // Connectivity is sampled once and drives both the reload and the choice of toast.
                bool online = Util.NetWorkAvailable();
                await _MainViewModel.BuscaNoticiasAsync(campeonato, true, online);
                RefreshListViewNoticias();
                swipeRefresh.Refreshing = false;
                if (online)
                {
                    Toast.MakeText(global::Android.App.Application.Context, $"Notícias atualizadas!", ToastLength.Short).Show();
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
        private void noticiasListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes Noticias directly. An index past the end, or a null
                // collection, is absorbed by the catch, so the tap does nothing.
                Noticia noticiaItem = _MainViewModel.Noticias[e.Position];
                var intent = new Intent(Context, typeof(NoticiaItemActivity));
                // The item travels as JSON under the key NoticiaItem, so NoticiaItemActivity must
                // read that key and type.
                intent.PutExtra("NoticiaItem", JsonConvert.SerializeObject(noticiaItem));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Adapts an ObservableCollection of Noticia to a ListView. It keeps the collection passed
        /// in, so Count and the indexer follow later changes to that same collection.
        /// </summary>
        public class CustomAdapter : BaseAdapter<Noticia>
        {
            ImageViewAsync _imvNoticia;
            Activity _context;
            ObservableCollection<Noticia> _noticias;

            public CustomAdapter(Activity context, ObservableCollection<Noticia> noticias)
            {
                _context = context;
                _noticias = noticias;
            }
            public override int Count
            {
                get { return _noticias.Count; }
            }

            public override long GetItemId(int position)
            {
                return position;
            }
            public override Noticia this[int index]
            {
                get { return _noticias[index]; }
            }
            /// <summary>
            /// Fills txtConteudoTable, txtTituloTabela and txtDataPublicacaoTabela from the item's
            /// C, T and D values.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row = convertView;
                Noticia noticia = this[position];
                row = _context.LayoutInflater.Inflate(Resource.Layout.table_noticias, parent, false);
                row.FindViewById<TextView>(Resource.Id.txtConteudoTable).Text = noticia.C;
                row.FindViewById<TextView>(Resource.Id.txtTituloTabela).Text = noticia.T;
                row.FindViewById<TextView>(Resource.Id.txtDataPublicacaoTabela).Text = noticia.D;
                _imvNoticia = row.FindViewById<ImageViewAsync>(Resource.Id.imgTableNoticias);
                string image = noticia.I;
                // Items with no image URL keep the picture the layout shows by default. Otherwise
                // the download is retried up to 3 times, 200 ms apart, and shown in this row's
                // ImageViewAsync.
                if (!string.IsNullOrEmpty(image))
                {
                    ImageService.Instance.Initialize();
                    ImageService.Instance.LoadUrl(image).Retry(3, 200).Into(_imvNoticia);
                }
                return row;
            }
        }
    }
}

/*
 * Hosts the app's main screen: a four-tab pager of fragments that share one MainViewModel, a
 * toolbar menu, a home alert strip and a bottom banner that is either an AdMob ad or a partner web
 * page. OnCreate starts AppCenter and MvvmCross, builds the tabs, starts loading the banner
 * configuration, registers push tags and counts launches for a rating prompt. Most of these steps
 * are async void methods that run alongside each other and swallow their own exceptions. The
 * banner path runs GetConfigBannerOnline, which fills bannerAdmob and urlBanner, then
 * VerificaCompraApp, which sets comprouApp, then SetBannerAppodeal, which picks a banner or hides
 * the ad. Most lifecycle overrides re-raise their step as IMvxEventSourceActivity events for
 * MvvmCross listeners.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Ads;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using BrazilianFootball.Core;
using BrazilianFootball.Core.ViewModel;
using BrazilianFootball.Data;
using BrazilianFootball.Droid.Adapters;
using BrazilianFootball.Droid.Views.Fragments;
using Firebase.Analytics;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Tabs;
using MvvmCross.Base;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views.Base;
using MvvmCross.Presenters.Hints;
using MvvmCross.UI;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Plugin.CurrentActivity;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Android.Views.View;
using AlertDialog = Android.App.AlertDialog;

namespace BrazilianFootball.Droid.Views
{
    /// <summary>
    /// Preserve keeps every member through the linker. Because orientation and screen-size changes
    /// are declared as handled, rotating the device does not recreate the activity, so OnCreate and
    /// its one-time setup do not run again on rotation.
    /// </summary>
    [Preserve(AllMembers = true)]
    [Activity(
        Label = "Brasileirão",
        Icon = "@drawable/ic_launcher",
        Theme = "@style/AppTheme",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainView : MvxAppCompatActivity, IMvxEventSourceActivity
    {
        public static MainView instance;
        private IMenu menuOptions;
        private TabLayout tabLayout;
        private string tabSelected = "jogos";
        private MvxViewPagerFragmentAdapter _adapter;
        /// <summary>
        /// With no banner configuration and no purchase found, these defaults lead
        /// SetBannerAppodeal to the AdMob banner; comprouApp becomes true only when
        /// VerificaCompraApp finds the product among the user's purchases.
        /// </summary>
        private bool comprouApp = false, bannerAdmob = true;
        /// <summary>
        /// Stays empty until the online banner configuration supplies urlBannerHome; while empty,
        /// touching the partner banner opens nothing.
        /// </summary>
        private string urlBanner = string.Empty;
        private string campeonato = string.Empty;

        /// <summary>
        /// A single view model instance handed to all four tab fragments, so data loaded through
        /// it, such as a championship switch in TrocarCampeonato, reaches every tab.
        /// </summary>
        private MainViewModel _MainViewModel = new MainViewModel(true);
        private FirebaseAnalytics firebaseAnalytics;

        public MainView() { }

        /// <summary>
        /// Static references to the most recently created instance, set at the start of OnCreate so
        /// code outside the activity can reach it or use it as a Context.
        /// </summary>
        internal static MainView GlobalContext { get; private set; }
        public static Context GetContext;

        protected override void OnCreate(Bundle bundle)
        {
            GlobalContext = this;
            GetContext = this;

            Configuration config = GetContext.Resources.Configuration;
            var actualNightMode = config.UiMode;
            // An exact equality on the whole UiMode value, so night mode counts only when the mode
            // bits equal night-yes combined with the normal UI type; any other type bits make it
            // false.
            bool nightMode = actualNightMode == (Android.Content.Res.UiMode.NightYes | Android.Content.Res.UiMode.TypeNormal);

            if (!nightMode)
            {
                // In day mode the theme is applied before SetContentView, so the inflated layout
                // uses it.
                GetContext.SetTheme(Resource.Style.AppTheme);
            }

            Microsoft.AppCenter.AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;

            Microsoft.AppCenter.AppCenter.Start("APPCENTER_APP_SECRET",
                typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

            // MvvmCross must be initialized before base.OnCreate, because the MvxAppCompatActivity
            // base expects the framework setup to exist when it runs.
            MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.
                EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();

            // CreateWillBeCalled fires before the base call and CreateCalled after it, so
            // listeners can act on either side of the base creation.
            CreateWillBeCalled.Raise(this, bundle);

            base.OnCreate(bundle);

            CreateCalled.Raise(this, bundle);

            // Registers this activity with the current-activity plugin, which the in-app billing
            // calls in RemoverAnuncios and VerificaCompraApp run against.
            CrossCurrentActivity.Current.Activity = this;

            // The layout must be set before any FindViewById below, including those in the banner
            // methods that GetConfigBannerOnline reaches after its awaits.
            SetContentView(Resource.Layout.activity_main);

            // Not awaited: the banner configuration loads while OnCreate carries on, and its
            // continuation later shows or hides the banner views.
            GetConfigBannerOnline();

            if (nightMode)
            {
                GetContext.SetTheme(Resource.Style.AppTheme_Dark);
            }

            // Paired with the unsubscribe in OnDestroy; the handler has no body and leaves the
            // event's Handled flag unset.
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentUnhandledExceptionRaiser;

            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);

            UtilDroid.SetAnalyticsEvents("Home", "HomeView", this);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
            }

            // The order of this list sets the pager positions 0 to 3, which ChangeIcon's cases and
            // icons depend on; titles are empty because tabs are shown by icon only.
            var tabs = new List<MvxViewPagerFragmentAdapter.FragmentInfo>
                            {
                                new MvxViewPagerFragmentAdapter.FragmentInfo
                                {
                                    FragmentType = typeof(ClassificacaoFragment),
                                    Title = "",
                                    ViewModel = _MainViewModel
                                },
                                new MvxViewPagerFragmentAdapter.FragmentInfo
                                {
                                    FragmentType = typeof(JogosFragment),
                                    Title = "",
                                    ViewModel = _MainViewModel
                                },
                                new MvxViewPagerFragmentAdapter.FragmentInfo
                                {
                                    FragmentType = typeof(EstatisticasFragment),
                                    Title = "",
                                    ViewModel = _MainViewModel
                                },
                                new MvxViewPagerFragmentAdapter.FragmentInfo
                                {
                                    FragmentType = typeof(NoticiasFragment),
                                    Title = "",
                                    ViewModel = _MainViewModel
                                },
                            };

            var viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);

            if (viewPager != null)
            {
                _adapter = new MvxViewPagerFragmentAdapter(this, SupportFragmentManager, tabs);

                viewPager.Adapter = _adapter;

                tabLayout = FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.tablayout);

                if (tabLayout != null)
                {
                    // Links the tab strip to the pager so tabs are created from the adapter and a
                    // swipe or a tap keeps both in step.
                    tabLayout.SetupWithViewPager(viewPager);

                    tabLayout.TabSelected += (sender, e) =>
                    {
                        var item = e.Tab;

                        ChangeIcon(item.Position);
                    };

                    // Sets the first tab's icons and state by hand at startup, since TabSelected
                    // is only raised on a later selection.
                    ChangeIcon(0);

                    if (!Util.NetWorkAvailable())
                    {
                        Toast.MakeText(Application.Context, "Sem conexão com a internet!", ToastLength.Short).Show();
                    }

                    // Runs only when both the pager and the tab layout are found, so push-tag
                    // registration depends on this layout.
                    RegistraTags();
                }
            }

            WebView BannerWebView = FindViewById<WebView>(Resource.Id.MvxWebView);

            // Opens the partner banner's link on touch; the link itself comes from urlBanner once
            // the online configuration is loaded.
            BannerWebView.Touch += BannerWebView_Touch;

            GetReview();
        }

        private void BannerWebView_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                // Reacting only to the Down action starts the link once per touch, not again for
                // each move or up event of the same gesture.
                if (e.Event.Action == MotionEventActions.Down && !string.IsNullOrEmpty(urlBanner))
                {
                    var uri = Android.Net.Uri.Parse(urlBanner);
                    Intent intent = new Intent(Intent.ActionView, uri);

                    // Any failure to resolve or start the intent is swallowed by the empty catch,
                    // so a bad or unhandled URL just does nothing.
                    StartActivity(intent);

                    UtilDroid.SetAnalyticsEvents("Banner", "BannerClickHome", this);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sets the championship label and menu icon from the stored setting: primeiraDivisao shows
        /// "Série A" and the Série B icon, and any other value shows "Série B" and the Série A
        /// icon, so the icon always offers the other division.
        /// </summary>
        private async void BuscaCampeonatoSetting()
        {
            try
            {
                string campeonatoSetting = await _MainViewModel.BuscaCampeonatoSettingAsync();

                TextView txtCampeonato = FindViewById<TextView>(Resource.Id.txtCampeonato);

                if (txtCampeonato != null)
                {
                    txtCampeonato.Text = campeonatoSetting.Equals("primeiraDivisao") ? "Série A" : "Série B";
                }

                // Relies on menuOptions having been set in OnCreateOptionsMenu, which calls this
                // method only after the menu is inflated.
                var alterarCampeonato = menuOptions.FindItem(Resource.Id.action_change_campeonato);
                var iconCampeonato = campeonatoSetting.Equals("primeiraDivisao") ? Resource.Drawable.icon_serie_b_color : Resource.Drawable.icon_serie_a_color;

                if (alterarCampeonato != null)
                {
                    alterarCampeonato.SetIcon(iconCampeonato);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Called on every resume, so the alert strip reflects the latest message from the view
        /// model; the strip becomes visible only when the message is flagged visible, is non-empty
        /// and its text view exists.
        /// </summary>
        private async void GetMensagemAlert()
        {
            try
            {
                TextView txtMensagemAlerta = FindViewById<TextView>(Resource.Id.txtMensagemAlerta);
                LinearLayout llMensagemAlerta = FindViewById<LinearLayout>(Resource.Id.llMensagemAlerta);

                await _MainViewModel.BuscaDadosMensagemAlerta();

                if (_MainViewModel.VisibilityMensagemHome && !string.IsNullOrEmpty(_MainViewModel.MensagemHome) && txtMensagemAlerta != null)
                {
                    llMensagemAlerta.Visibility = ViewStates.Visible;
                    // Color.ParseColor throws on a string it cannot parse; the catch then ends the
                    // method, leaving the strip in whatever state the earlier lines set.
                    llMensagemAlerta.SetBackgroundColor(Color.ParseColor(_MainViewModel.CorBackgroundMensagemHome));

                    txtMensagemAlerta.SetTextColor(Color.ParseColor(_MainViewModel.CorMensagemHome));
                    txtMensagemAlerta.Text = _MainViewModel.MensagemHome;
                    // Removing before adding keeps exactly one click handler even though this runs
                    // on each resume.
                    txtMensagemAlerta.Click -= TxtMensagemAlerta_Click;
                    txtMensagemAlerta.Click += TxtMensagemAlerta_Click;
                }
            }
            catch (Exception ex)
            { }
        }

        private void TxtMensagemAlerta_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "HomeAlertMessageClick", this);

                // Opens whatever LinkHome holds at click time; an invalid link or missing handler
                // is swallowed by the catch.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(_MainViewModel.LinkHome)));
            }
            catch (Exception ex)
            { }
        }

        private void AndroidEnvironmentUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
        }
        protected override void OnResume()
        {
            // Started before base.OnResume and not awaited, so the alert fetch runs while the rest
            // of the resume continues.
            GetMensagemAlert();

            base.OnResume();

            ResumeCalled?.Invoke(this, new EventArgs());
        }
        protected override void OnRestart()
        {
            base.OnRestart();

            RestartCalled?.Invoke(this, new EventArgs());
        }
        protected override void OnDestroy()
        {
            DestroyCalled?.Invoke(this, new EventArgs());

            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironmentUnhandledExceptionRaiser;

            base.OnDestroy();
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            NewIntentCalled.Raise(this, intent);
        }
        protected override void OnPause()
        {
            PauseCalled?.Invoke(this, new EventArgs());

            base.OnPause();
        }
        protected override void OnStart()
        {
            base.OnStart();

            StartCalled?.Invoke(this, new EventArgs());
        }
        protected override void OnStop()
        {
            StopCalled?.Invoke(this, new EventArgs());

            base.OnStop();
        }
        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            // Raised before the base call so listeners see the request before the other activity
            // is launched.
            StartActivityForResultCalled.Raise(this, new MvxStartActivityForResultParameters(
                 intent,
                 requestCode));
            base.StartActivityForResult(intent, requestCode);
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Raised after the base call, once the framework has processed the result.
            ActivityResultCalled.Raise(this, new MvxActivityResultParameters(requestCode, resultCode, data));
        }
        /// <summary>
        /// Lifecycle events of IMvxEventSourceActivity; the overrides raise them so MvvmCross
        /// components observing the activity follow its state.
        /// </summary>
        public event EventHandler DisposeCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> CreateWillBeCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;
        public event EventHandler DestroyCalled;
        public event EventHandler<MvxValueEventArgs<Intent>> NewIntentCalled;
        public event EventHandler ResumeCalled;
        public event EventHandler PauseCalled;
        public event EventHandler StartCalled;
        public event EventHandler RestartCalled;
        public event EventHandler StopCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> SaveInstanceStateCalled;
        public event EventHandler<MvxValueEventArgs<MvxStartActivityForResultParameters>> StartActivityForResultCalled;
        public event EventHandler<MvxValueEventArgs<MvxActivityResultParameters>> ActivityResultCalled;

        protected override void OnSaveInstanceState(Bundle outState)
        {
            SaveInstanceStateCalled.Raise(this, outState);

            base.OnSaveInstanceState(outState);
        }
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Kept in a field because BuscaCampeonatoSetting and TrocarCampeonato later look up
            // the championship item in this menu.
            menuOptions = menu;

            MenuInflater.Inflate(Resource.Menu.main_menu, menu);

            // Must follow the inflate, because it searches the menu for action_change_campeonato
            // to set its icon.
            BuscaCampeonatoSetting();

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_change_campeonato:
                    // TrocarCampeonato is async void, so the analytics event below is logged
                    // without waiting for the data reload.
                    TrocarCampeonato();

                    UtilDroid.SetAnalyticsEvents("Events", "HomeChangeChampionshipClick", this);

                    return true;
                case Resource.Id.action_settings:
                    UtilDroid.SetAnalyticsEvents("Events", "HomeSettingsClick", this);

                    Intent intent = new Intent(this, typeof(SettingsActivity));
                    StartActivity(intent);

                    return true;
                case Resource.Id.action_remove_ads:
                    // RemoverAnuncios returns a Task that is not awaited, so the event is logged
                    // and true returned while the purchase flow is still running.
                    RemoverAnuncios();

                    UtilDroid.SetAnalyticsEvents("Events", "HomeRemoveAdsClick", this);

                    return true;
                case Resource.Id.action_rate_app:
                    AvaliarApp();

                    UtilDroid.SetAnalyticsEvents("Events", "HomeRateAppClick", this);

                    return true;
                case Resource.Id.action_about:
                    UtilDroid.SetAnalyticsEvents("Events", "HomeAboutClick", this);

                    Intent intentAbout = new Intent(this, typeof(SobreActivity));
                    StartActivity(intentAbout);

                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
        /// <summary>
        /// Flips between the two divisions: from primeiraDivisao the new value is segundaDivisao,
        /// and from anything else it is primeiraDivisao. Data is reloaded for the new division
        /// first, then the label and icon are updated, then the stored setting is written, and a
        /// toast reports success or any failure along the way.
        /// </summary>
        private async void TrocarCampeonato()
        {
            try
            {
                string campeonatoAtual = await _MainViewModel.BuscaCampeonatoSettingAsync();
                string campeonatoNovo = campeonatoAtual.Equals("primeiraDivisao") ? "segundaDivisao" : "primeiraDivisao";

                await _MainViewModel.LoadDataCampeonato(campeonatoNovo);

                TextView txtCampeonato = FindViewById<TextView>(Resource.Id.txtCampeonato);
                // Labels are computed from the old value, so coming from primeiraDivisao the label
                // becomes "Série B" and the icon offers Série A, matching what
                // BuscaCampeonatoSetting shows for segundaDivisao.
                txtCampeonato.Text = campeonatoAtual.Equals("primeiraDivisao") ? "Série B" : "Série A";

                var alterarCampeonato = menuOptions.FindItem(Resource.Id.action_change_campeonato);
                var iconCampeonato = campeonatoAtual.Equals("primeiraDivisao") ? Resource.Drawable.icon_serie_a_color : Resource.Drawable.icon_serie_b_color;
                alterarCampeonato.SetIcon(iconCampeonato);

                // The setting is saved only after the reload and UI update succeed; an earlier
                // exception skips it and the stored division stays unchanged.
                await _MainViewModel.AtualizaArquivoCampeonatoAsync(campeonatoNovo);

                Toast.MakeText(Application.Context, "Dados atualizados!", ToastLength.Short).Show();
            }
            catch (Exception ex)
            {
                Toast.MakeText(Application.Context, "Erro ao atualizar...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Counts app launches in review.json to time the rating prompt. A missing file starts the
        /// count; an existing file is read, checked and rewritten; if the name exists as a folder,
        /// nothing happens.
        /// </summary>
        public async void GetReview()
        {
            try
            {
                int qtdeAcessos = 0;

                IFolder _rootFolder = FileSystem.Current.LocalStorage;

                ExistenceCheckResult existenceCheckResult = await _rootFolder.CheckExistsAsync("review.json");

                switch (existenceCheckResult)
                {
                    case ExistenceCheckResult.NotFound:
                        // Writes a count of 1, since qtdeAcessos is 0 here and GravaArquivoReview
                        // increments it before saving.
                        await GravaArquivoReview(_rootFolder, qtdeAcessos);
                        return;
                    case ExistenceCheckResult.FileExists:
                        await BuscaArquivoReview(_rootFolder, qtdeAcessos);
                        break;
                    case ExistenceCheckResult.FolderExists:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Saves the given count plus one together with the current local time. The JSON is built
        /// by hand with single-quoted names and strings, which JObject.Parse accepts when
        /// BuscaArquivoReview reads it back.
        /// </summary>
        private async Task GravaArquivoReview(IFolder _rootFolder, int qtdeAcessos)
        {
            try
            {
                qtdeAcessos++;

                string nomeArquivo = "review.json",
                json = string.Empty;

                json += $"{{'acessos':{qtdeAcessos},";
                json += $"'ultimoAcesso':'{DateTime.Now}'}}";

                // ReplaceExisting overwrites the previous file, so it always holds only the latest
                // count.
                PCLStorage.IFile arquivoReview = _rootFolder.CreateFileAsync(nomeArquivo, CreationCollisionOption.ReplaceExisting).Result;
                await arquivoReview.WriteAllTextAsync(json);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Reads the stored count, shows the rating prompt when the next count would be 3, then
        /// saves that next count. Traced: the first launch writes 1, the second reads 1 and writes
        /// 2, the third reads 2, shows the prompt and writes 3, and later launches read 3 or more
        /// and never prompt again.
        /// </summary>
        private async Task BuscaArquivoReview(IFolder _rootFolder, int qtdeAcessos)
        {
            try
            {
                IFile arquivoReview = await _rootFolder.GetFileAsync("review.json");
                string json = arquivoReview.ReadAllTextAsync().Result;

                // With empty content the count stays at the passed-in 0, so the file is rewritten
                // with 1 and counting restarts.
                if (!string.IsNullOrEmpty(json))
                {
                    var jsonArquivoReview = JObject.Parse(json);

                    qtdeAcessos = (int)jsonArquivoReview["acessos"];

                    if (qtdeAcessos + 1 == 3)
                    {
                        AvaliarAppPopup();
                    }
                }

                await GravaArquivoReview(_rootFolder, qtdeAcessos);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Positive answer logs an event and opens the store listing through AvaliarApp; negative
        /// answer only logs an event.
        /// </summary>
        private void AvaliarAppPopup()
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetTitle("Gostou do app? :)");
                alert.SetMessage("Se gostou, ficaremos felizes com 5 estrelas!");
                alert.SetPositiveButton("OK", (s, e) =>
                {
                    UtilDroid.SetAnalyticsEvents("Events", "HomeAlertRateYesClick", this);
                    AvaliarApp();
                });
                alert.SetNegativeButton("Agora não", (s, e) =>
                {
                    UtilDroid.SetAnalyticsEvents("Events", "HomeAlertRateNoClick", this);
                });

                alert.Create().Show();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Decides between asking for a favorite team and refreshing push registration. No
        /// favorite-team file means the chooser dialog is shown; an empty file means registration
        /// runs.
        /// </summary>
        private async void RegistraTags()
        {
            try
            {
                var utilDroid = new UtilDroid();

                if (await utilDroid.ExisteArquivoTimeFavorito())
                {
                    string json = await utilDroid.BuscaArquivoTimeFavorito();

                    if (!string.IsNullOrEmpty(json))
                    {
                        var jsonDadosTimeFavorito = JObject.Parse(json);
                        // A missing "updated" value defaults to one day ago, i.e. 24 hours, which
                        // is under the 120-hour limit below, so such a file alone does not trigger
                        // registration.
                        var ultimaDataGravacao = jsonDadosTimeFavorito["updated"] != null ? Convert.ToDateTime(jsonDadosTimeFavorito["updated"].ToString()).ToLocalTime() : DateTime.Now.AddDays(-1);

                        // The chooser is shown only when it was never marked as shown and the
                        // stored team is "Nenhum"; if "timeFavorito" is absent, the ToString call
                        // throws and the catch ends the method.
                        if (jsonDadosTimeFavorito["mostrouPopupEscolhaTime"] == null && jsonDadosTimeFavorito["timeFavorito"].ToString().Equals("Nenhum"))
                        {
                            CarregaEscolhaTime();
                        }
                        else if ((DateTime.Now - ultimaDataGravacao).TotalHours > 120)
                        {
                            RegisterWithFCM();
                        }
                    }
                    else
                    {
                        RegisterWithFCM();
                    }
                }
                else
                {
                    CarregaEscolhaTime();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The dialog is not cancelable, so the user cannot dismiss it with back or an outside tap
        /// and must leave it through its own controls.
        /// </summary>
        private void CarregaEscolhaTime()
        {
            try
            {
                var transaction = FragmentManager.BeginTransaction();
                DialogEscolhaTime dialogEscolhaTime = new DialogEscolhaTime();
                dialogEscolhaTime.Cancelable = false;
                dialogEscolhaTime.Show(transaction, "Dialog Fragment");
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Passes the application context rather than the activity, so the registration call does
        /// not hold on to this screen.
        /// </summary>
        private void RegisterWithFCM()
        {
            var contextMain = ApplicationContext;
            MyFirebaseIIDService fCM = new MyFirebaseIIDService();
            fCM.RegisterPushNotification(contextMain);
        }

        /// <summary>
        /// Starts the purchase of the ad-removal product and hides the ad on success. Without
        /// billing or network the ad is hidden at once; a failed connection returns with the ad
        /// unchanged, and the finally block disconnects billing on every path.
        /// </summary>
        private async Task RemoverAnuncios()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                if ((billing != null) && Util.NetWorkAvailable())
                {
                    var connected = await billing.ConnectAsync(true);
                    if (!connected)
                    {
                        return;
                    }

                    var purchase = await billing.PurchaseAsync("remover_anuncios_seriea_parasempre"
                        , Plugin.InAppBilling.ItemType.InAppPurchase);

                    // Only a non-null purchase result hides the ad; exceptions from the purchase
                    // are swallowed, leaving the banner as it was.
                    if (purchase != null)
                    {
                        RemoveMargin();
                    }
                }
                else
                { 
                    RemoveMargin();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (billing != null)
                {
                    await billing.DisconnectAsync();
                }
            }
        }
        /// <summary>
        /// Loads the banner configuration for the stored championship, falling back to
        /// primeiraDivisao when no setting exists, then always moves on to VerificaCompraApp,
        /// parsed or not.
        /// </summary>
        private async void GetConfigBannerOnline()
        {
            var utilDataService = new UtilDataService();

            string bannersConfigJson = string.Empty;
            JObject jsonConfigBanners = null;

            string campeonatoSetting = await new UtilDataService().GetCampeonatoSetting();
            campeonato = !string.IsNullOrEmpty(campeonatoSetting) ? campeonatoSetting : "primeiraDivisao";
            bannersConfigJson = await utilDataService.BuscaConfigBannerOnlineAsync(campeonato);

            if (!string.IsNullOrEmpty(bannersConfigJson))
            {
                try
                {
                    jsonConfigBanners = JObject.Parse(bannersConfigJson);

                    // A missing key or wrong type throws and leaves the remaining fields at their
                    // earlier values; since bannerAdmob is read first, a failure there also keeps
                    // urlBanner empty.
                    bannerAdmob = (bool)jsonConfigBanners["bannerAdmob"];
                    urlBanner = (string)jsonConfigBanners["urlBannerHome"];
                }
                catch (Exception)
                { }

                VerificaCompraApp();
            }
            else
            {
                VerificaCompraApp();
            }
        }
        /// <summary>
        /// Checks whether the ad-removal product was bought and hands the result to
        /// SetBannerAppodeal. Without billing or network the ad is hidden instead; a failed
        /// connection counts as not bought; an exception keeps the current comprouApp value;
        /// billing is disconnected in every case.
        /// </summary>
        private async void VerificaCompraApp()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                try
                {
                    if ((billing != null) && Util.NetWorkAvailable())
                    {
                        const string productId = "remover_anuncios_seriea_parasempre";

                        bool connected = await billing.ConnectAsync(true);
                        if (!connected)
                        {
                            comprouApp = false;

                            SetBannerAppodeal();

                            return;
                        }

                        var purchases = await billing.GetPurchasesAsync(Plugin.InAppBilling.ItemType.InAppPurchase);

                        // A null purchase list counts as not bought; otherwise any purchase with
                        // the ad-removal product id sets comprouApp.
                        comprouApp = purchases?.Any(p => p.ProductId == productId) ?? false;

                        SetBannerAppodeal();
                    }
                    else
                    {
                        RemoveMargin();
                    }
                }
                catch (Exception)
                {
                    SetBannerAppodeal();
                }
            }
            finally
            {
                if (billing != null)
                {
                    await billing.DisconnectAsync();
                }
            }
        }
        private void AvaliarApp()
        {
            try
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + PackageName)));
            }
            catch (Android.Content.ActivityNotFoundException)
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + PackageName)));
            }
        }

        /// <summary>
        /// Marks the selected tab with its gold icon and the other three with gray ones, records
        /// the tab's name and logs a view event. Positions follow the fragment order built in
        /// OnCreate; a position outside 0 to 3 changes nothing.
        /// </summary>
        private void ChangeIcon(int posicao)
        {
            try
            {
                switch (posicao)
                {
                    case 0:
                        tabSelected = "classificacao";

                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.icon_bottom_bar_classificacao_gold);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.icon_bottom_bar_jogos_gray);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.icon_bottom_bar_estatisticas_gray);
                        tabLayout.GetTabAt(3).SetIcon(Resource.Drawable.icon_bottom_bar_noticias_gray);

                        UtilDroid.SetAnalyticsEvents("Table", "TableView", this);

                        break;
                    case 1:
                        tabSelected = "jogos";

                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.icon_bottom_bar_classificacao_gray);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.icon_bottom_bar_jogos_gold);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.icon_bottom_bar_estatisticas_gray);
                        tabLayout.GetTabAt(3).SetIcon(Resource.Drawable.icon_bottom_bar_noticias_gray);

                        UtilDroid.SetAnalyticsEvents("Matches", "MatchesView", this);

                        break;
                    case 2:
                        tabSelected = "estatisticas";

                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.icon_bottom_bar_classificacao_gray);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.icon_bottom_bar_jogos_gray);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.icon_bottom_bar_estatisticas_gold);
                        tabLayout.GetTabAt(3).SetIcon(Resource.Drawable.icon_bottom_bar_noticias_gray);

                        UtilDroid.SetAnalyticsEvents("Statistics", "StatisticsView", this);

                        break;
                    case 3:
                        tabSelected = "noticias";

                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.icon_bottom_bar_classificacao_gray);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.icon_bottom_bar_jogos_gray);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.icon_bottom_bar_estatisticas_gray);
                        tabLayout.GetTabAt(3).SetIcon(Resource.Drawable.icon_bottom_bar_noticias_gold);

                        UtilDroid.SetAnalyticsEvents("News", "NewsView", this);

                        break;
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Setting the AdView to Gone hides it and frees its space in the layout; the partner
        /// WebView is not touched here.
        /// </summary>
        public void RemoveMargin()
        {
            try
            {
                AdView ad = FindViewById<AdView>(Resource.Id.adView);
                ad.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Decision table: bought hides the ad; not bought with bannerAdmob true loads AdMob; not
        /// bought with bannerAdmob false loads the partner banner.
        /// </summary>
        private void SetBannerAppodeal()
        {
            if (!comprouApp)
            {
                if (bannerAdmob)
                {
                    CarregaBannerAdmob();
                }
                else
                {
                    CarregaBannerPartner();
                }
            }
            else
            {
                RemoveMargin();
            }
        }

        /// <summary>
        /// Shows the AdView, hides the partner WebView and requests an ad; any exception falls back
        /// to the partner banner.
        /// </summary>
        private void CarregaBannerAdmob()
        {
            try
            {
                AdView ad = FindViewById<AdView>(Resource.Id.adView);
                WebView BannerWebView = FindViewById<WebView>(Resource.Id.MvxWebView);

                ad.Visibility = ViewStates.Visible;
                BannerWebView.Visibility = ViewStates.Gone;

                AdRequest adRequest = new AdRequest.Builder().Build();

                ad.LoadAd(adRequest);

                UtilDroid.SetAnalyticsEvents("Ads", "AdsLoadAdmobHome", this);
            }
            catch (Exception)
            {
                CarregaBannerPartner();
            }
        }

        /// <summary>
        /// Shows the partner WebView in place of the AdView and loads the banner page with a new
        /// GUID in the query string, so every load asks for a distinct URL. An exception here calls
        /// Finish, which closes this activity.
        /// </summary>
        private void CarregaBannerPartner()
        {
            try
            {
                AdView ad = FindViewById<AdView>(Resource.Id.adView);
                WebView BannerWebView = FindViewById<WebView>(Resource.Id.MvxWebView);

                ad.Visibility = ViewStates.Gone;
                BannerWebView.Visibility = ViewStates.Visible;

                BannerWebView.LoadUrl("https://banners.example/json/assets/bannerHome.html?id="+Guid.NewGuid().ToString());

                UtilDroid.SetAnalyticsEvents("Ads", "AdsLoadPartnerHome", this);
            }
            catch (Exception)
            {
                Finish();
            }
        }

        /// <summary>
        /// Interstitial callbacks with empty bodies; nothing in this class reacts to interstitial
        /// events.
        /// </summary>
        public void OnInterstitialLoaded(bool isPrecache)
        {
        }

        public void OnInterstitialFailedToLoad()
        {
        }

        public void OnInterstitialShown()
        {
        }

        public void OnInterstitialClosed()
        {
        }

        public void OnInterstitialClicked()
        { }
    }
}

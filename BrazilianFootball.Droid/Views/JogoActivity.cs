/*
 * Shows one football match on Android. Match and standings data arrive as JSON intent extras and
 * are loaded into a JogoViewModel created here, which three tab fragments share through a
 * ViewPager. After OnCreate, asynchronous steps fetch a remote banner setting and then check for
 * the ad-removal purchase. That result decides whether an AdMob banner, a partner WebView banner
 * or no banner appears, and whether an interstitial is loaded. Device back and the toolbar Home
 * button both go through ShowInterstitial, which leaves the screen either when the loaded ad
 * closes or at once. Lifecycle overrides raise the MvvmCross event-source events around their base
 * calls.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using MvvmCross.Droid.Support.V7.AppCompat;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using AndroidX.Fragment.App;
using BrazilianFootball.Droid.Adapters;
using System.Collections.Generic;
using BrazilianFootball.Core.Model;
using System;
using System.Collections.ObjectModel;
using Android.Net;
using Xamarin.Essentials;
using System.Threading.Tasks;
using AndroidX.AppCompat.Widget;
using BrazilianFootball.Core.ViewModel;
using Plugin.Share.Abstractions;
using Plugin.Share;
using Android.Gms.Ads;
using BrazilianFootball.Droid.Ad;
using Android.Gms.Ads.Reward;
using MvvmCross.Base;
using Firebase.Analytics;
using Plugin.InAppBilling;
using System.Linq;
using AndroidX.CardView.Widget;
using BrazilianFootball.Core;
using Plugin.CurrentActivity;
using Newtonsoft.Json;
using BrazilianFootball.Data;
using Newtonsoft.Json.Linq;

namespace BrazilianFootball.Droid.Views
{
    /// <summary>
    /// Rotation and screen-size changes do not recreate the activity, so OnCreate does not run
    /// again and the view model, banner state and loaded interstitial survive a rotation.
    /// </summary>
    [Activity(
        Label = "Brasileirão",
        Theme = "@style/AppTheme",
        Icon = "@drawable/ic_launcher",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class JogoActivity : MvxAppCompatActivity,
        MvvmCross.Platforms.Android.Views.Base.IMvxEventSourceActivity,
        MvvmCross.Base.IMvxDisposeSource
    {
        /// <summary>
        /// Casts the MvvmCross base ViewModel. OnCreate assigns a new instance through the setter,
        /// replacing whatever the framework would have bound.
        /// </summary>
        public JogoViewModel _JogoViewModel
        {
            get { return (JogoViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        private TabLayout tabLayout;
        private ViewPager _viewPager;
        private MvxViewPagerFragmentAdapter _adapter;

        /// <summary>
        /// Stays false until VerificaCompraApp finds the ad-removal product. SetBannerAppodeal and
        /// LoadInterstitial read it, so it must be settled before either runs.
        /// </summary>
        private bool comprouApp = false;
        /// <summary>
        /// Defaults to the AdMob banner. Only a remote config with bannerAdmob set to false
        /// switches to the partner WebView banner.
        /// </summary>
        private bool bannerAdmob = true;
        private string urlBanner = string.Empty;
        ObservableCollection<Time> classificacao = null;
        Jogo jogo = null;
        /// <summary>
        /// Null until LoadInterstitial runs after the purchase check. While it is null or not yet
        /// loaded, ShowInterstitial leaves the screen straight away.
        /// </summary>
        private Android.Gms.Ads.InterstitialAd FinalAd;
        private FirebaseAnalytics firebaseAnalytics;
        protected InterstitialAd mInterstitialAd;
        MainViewModel _MainViewModel;
        /// <summary>
        /// Static reference to the current instance, set at the start of OnCreate and cleared in
        /// OnDestroy.
        /// </summary>
        public static Context GetContext;
        /// <summary>
        /// Filled by GetConfigBannerOnline with the championship setting, or "primeiraDivisao" when
        /// that setting is empty.
        /// </summary>
        private string campeonato = string.Empty;

        protected override void OnCreate(Bundle bundle)
        {
            GetContext = this;

            Configuration config = GetContext.Resources.Configuration;
            // Dark is detected only when UiMode equals exactly NightYes combined with TypeNormal.
            // Any other type bits in UiMode count as light.
            bool isDarkTheme = config.UiMode == (UiMode.NightYes | UiMode.TypeNormal);
            if (!(isDarkTheme))
            {
                // Applying the light theme before base.OnCreate means it is in effect when the
                // layout is inflated below.
                GetContext.SetTheme(Resource.Style.AppTheme);
            }

            // CreateWillBeCalled is raised before base.OnCreate and CreateCalled after it, so
            // listeners see both sides of the framework's create step.
            CreateWillBeCalled.Raise(this, bundle);

            base.OnCreate(bundle);

            CreateCalled.Raise(this, bundle);

            // Registers this activity with CrossCurrentActivity, so plugins that need an activity
            // can find it.
            CrossCurrentActivity.Current.Activity = this;

            SetContentView(Resource.Layout.MatchLayout);

            // This async void call returns at its first await. The banner and purchase work
            // finishes later on the UI thread and touches views, so it has to follow
            // SetContentView.
            GetConfigBannerOnline();

            if (isDarkTheme) GetContext.SetTheme(Resource.Style.AppTheme_NoActionBar);
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);

            // Needs the layout already inflated, because it looks up the video card and the banner
            // WebView by id.
            SetEvents();

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.match_toolbar);
            SetSupportActionBar(toolbar);
            // The up arrow arrives in OnOptionsItemSelected as Android.Resource.Id.Home.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            string objJsonClassificacao = this.Intent.GetStringExtra("ObjClassificacao");
            // A missing or empty extra leaves classificacao null. Only non-empty strings are
            // deserialized.
            classificacao = !string.IsNullOrEmpty(objJsonClassificacao) ? JsonConvert.DeserializeObject<ObservableCollection<Time>>(objJsonClassificacao) : null;

            string objJsonJogo = this.Intent.GetStringExtra("ObjJogo");
            jogo = !string.IsNullOrEmpty(objJsonJogo) ? JsonConvert.DeserializeObject<Jogo>(objJsonJogo) : null;
            

            // A missing match only shows a toast. The screen stays open and LoadData still
            // receives the null match.
            if (jogo == null)
            {
                Toast.MakeText(Android.App.Application.Context, "Erro ao carregar dados!", ToastLength.Short).Show();
            }

            // All three fragments get this same instance, so LoadData has to run before the
            // adapter below creates them.
            _JogoViewModel = new JogoViewModel();
            _JogoViewModel.LoadData(classificacao, jogo);


            // Tab order and tab titles follow this list: comparison, match events, then line-ups.
            var fragmentInfo = new List<MvxViewPagerFragmentAdapter.FragmentInfo>
            {
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(BrazilianFootball.Droid.Views.Fragments.JogoComparativoFragment),
                    Title = "Comparativo",
                    ViewModel = _JogoViewModel
                },
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(BrazilianFootball.Droid.Views.Fragments.JogoEventosFragment),
                    Title = "Lances",
                    ViewModel = _JogoViewModel
                },
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(BrazilianFootball.Droid.Views.Fragments.JogoEscalacaoFragment),
                    Title = "Escalação",
                    ViewModel = _JogoViewModel
                }
            };

            _viewPager = FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.viewpager);

            this._adapter = new MvxViewPagerFragmentAdapter(this,this.SupportFragmentManager, fragmentInfo);
            _viewPager.Adapter = this._adapter;

            tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            // SetupWithViewPager builds the tabs from the adapter's pages, so it must come after
            // the adapter is set.
            tabLayout.SetupWithViewPager(_viewPager);



            // Only warns. The match data already came from the intent, so the screen still shows
            // it without a connection.
            if (!BrazilianFootball.Core.Util.NetWorkAvailable())
            {
                Toast.MakeText(Android.App.Application.Context, "Sem conexão com a internet!", ToastLength.Short).Show();
            }
        }

        private void SetEvents()
        {
            // If the video card lookup fails, the exception is swallowed and the banner touch
            // handler is never attached.
            try
            {
                var cdvLinkVideo = FindViewById<CardView>(Resource.Id.cdvLinkVideo);
                cdvLinkVideo.Click += CdvLinkVideo_Click;

                WebView BannerWebView = FindViewById<WebView>(Resource.Id.bannerWebView);
                // Uses the raw Touch event rather than Click, so this handler decides which motion
                // actions open the banner link.
                BannerWebView.Touch += BannerWebView_Touch;
            }
            catch (Exception ex)
            {
            }
        }

        void BannerWebView_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                // Only the Down action acts, so one tap opens the link once instead of again on
                // each move or up event.
                if (e.Event.Action == MotionEventActions.Down)
                {
                    // urlBanner starts empty and stays so when the remote config has no match URL;
                    // then the tap opens nothing.
                    if (!string.IsNullOrEmpty(urlBanner))
                    {
                        Android.Net.Uri uri = Android.Net.Uri.Parse(urlBanner);
                        Intent intent = new Intent(Intent.ActionView, uri);
                        StartActivity(intent);

                        // Logged only when a link was actually opened.
                        UtilDroid.SetAnalyticsEvents("Banner", "BannerClickMatch", this);
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        private void CdvLinkVideo_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "MatchWatchVideoClick", this);

                // The YouTube id wins over the external URL. When both are empty, a tap opens
                // nothing, although the analytics event above has already been logged.
                var videoYoutubeId = _JogoViewModel.VideoIdYoutube;
                var videoExtUrl = _JogoViewModel.VideoUrlExt;
                if (!string.IsNullOrEmpty(videoYoutubeId))
                {
                    // With ActionView the system chooses which installed app or browser opens the
                    // YouTube watch URL.
                    this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.youtube.com/watch?v=" + videoYoutubeId)));
                }
                else if (!string.IsNullOrEmpty(videoExtUrl))
                {
                    this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(videoExtUrl)));
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        #region MENU

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The menu comes from game_header. Its update, share and Home items are handled in
            // OnOptionsItemSelected.
            MenuInflater.Inflate(Resource.Menu.game_header, menu);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;

            if (id == Resource.Id.action_update) {
                // The returned task is not awaited. AtualizaDados reports its own errors through a
                // toast.
                AtualizaDados();

                UtilDroid.SetAnalyticsEvents("Events", "MatchUpdateClick", this);
                return true;
            }

            // The toolbar up arrow takes the same interstitial path as the device back button, so
            // the ad applies to both ways out.
            if (id == Android.Resource.Id.Home) {
                ShowInterstitial();
                UtilDroid.SetAnalyticsEvents("Events", "MatchGobackVirtualClick", this);
                return true;
            }

            if (id == Resource.Id.action_share) {
                ShareResult();
                UtilDroid.SetAnalyticsEvents("Events", "MatchShareClick", this);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion

        public override void OnBackPressed()
        {
            // Does not call base directly. GoBack performs the real back navigation, either after
            // the interstitial closes or at once.
            ShowInterstitial();
            UtilDroid.SetAnalyticsEvents("Events", "MatchGobackDeviceClick", this);
        }

        #region INTERSTITIAL

        public void LoadInterstitial()
        {
            try
            {
                // Buyers of the ad-removal product never get an interstitial, so FinalAd stays
                // null and back leaves straight away.
                if (!comprouApp)
                {
                    string bloco = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

                    FinalAd = AdWrapper.ConstructFullPageAdd(this, bloco);
                    adlistener listener = new adlistener();
                    // The loaded callback is empty. Readiness is checked later through
                    // FinalAd.IsLoaded in ShowInterstitial.
                    listener.AdLoaded += () => { };
                    FinalAd.AdListener = listener;

                    // Closing the ad triggers GoBack, so the pending back navigation completes
                    // only after the user dismisses the ad.
                    FinalAd.RewardedVideoAdClosed += FinalAd_RewardedVideoAdClosed;
                    // The failure handler does nothing. A failed load leaves IsLoaded false, and
                    // ShowInterstitial then falls back to GoBack.
                    FinalAd.RewardedVideoAdFailedToLoad += FinalAd_RewardedVideoAdFailedToLoad;

                    AdWrapper.CustomBuild(FinalAd);
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void ShowInterstitial()
        {
            try
            {
                // Logged on every attempt, including the ones where no ad is shown.
                UtilDroid.SetAnalyticsEvents("Ads", "AdsShowInterstitialMatch", this);

                // Until the ad has loaded, the user leaves at once instead of waiting for it.
                if (FinalAd != null && FinalAd.IsLoaded)
                {
                    FinalAd.Show();
                }
                else
                {
                    GoBack();
                }
            }
            catch (Exception ex)
            {
                // Any failure while showing the ad still leaves the screen, so the back press is
                // never lost.
                GoBack();
            }
        }

        private void FinalAd_RewardedVideoAdFailedToLoad(object sender, RewardedVideoAdFailedToLoadEventArgs e)
        {
        }

        private void FinalAd_RewardedVideoAdClosed(object sender, EventArgs e)
        {
            GoBack();
        }

        private void GoBack()
        {
            // Calls the base implementation directly. Calling the overridden OnBackPressed would
            // loop back into ShowInterstitial.
            base.OnBackPressed();
        }

        #endregion

        #region INTERFACE EVENTS                

        protected override void OnResume()
        {
            // Runs on every resume and returns at its first await, so the alert message is
            // refreshed after base.OnResume has already run.
            GetMensagemAlert();

            base.OnResume();

            ResumeCalled.Raise(this);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            RestartCalled.Raise(this);
        }

        protected override void OnDestroy()
        {
            // A loaded ad that was never shown is displayed as the activity is destroyed; closing
            // it no longer leaves this screen, which is already gone.
            if (FinalAd != null && FinalAd.IsLoaded)
            {
                FinalAd.RewardedVideoAdClosed -= FinalAd_RewardedVideoAdClosed;
                FinalAd.Show();
            }
            // Clearing the static field stops it from keeping this destroyed activity alive.
            GetContext = null;

            // Listeners hear about the destroy before the framework tears the activity down.
            DestroyCalled.Raise(this);

            base.OnDestroy();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            NewIntentCalled.Raise(this, intent);
        }

        protected override void OnPause()
        {
            // Pause and stop events are raised before their base calls, while start and resume
            // events follow theirs.
            PauseCalled.Raise(this);
            base.OnPause();
        }

        protected override void OnStart()
        {
            // Logs a view on every start, including a return from the background, not only on
            // first creation.
            UtilDroid.SetAnalyticsEvents("Match", "MatchView", this);

            base.OnStart();
            StartCalled.Raise(this);
        }

        protected override void OnStop()
        {
            StopCalled.Raise(this);
            base.OnStop();
        }

        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            // Listeners are told before the base call actually launches the activity.
            StartActivityForResultCalled.Raise(this, new MvvmCross.Platforms.Android.Views.Base.MvxStartActivityForResultParameters(intent, requestCode));

            base.StartActivityForResult(intent, requestCode);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ActivityResultCalled.Raise(this, new MvvmCross.Platforms.Android.Views.Base.MvxActivityResultParameters(requestCode, resultCode, data));
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            SaveInstanceStateCalled.Raise(this, outState);

            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            // Unlike the other overrides, this one raises no event-source event.
            base.OnRestoreInstanceState(savedInstanceState);
        }

        #endregion

        #region Methods
        /// <summary>
        ///     Busca dados mensagem alerta.
        /// </summary>
        private async void GetMensagemAlert()
        {
            try
            {
                // The views are looked up before the await, so the lookups happen while the view
                // model loads the alert data.
                var txtMensagemAlerta = this.FindViewById<TextView>(Resource.Id.txtMensagemAlerta);
                var llMensagemAlerta = this.FindViewById<LinearLayout>(Resource.Id.llMensagemAlerta);

                await _JogoViewModel.BuscaDadosMensagemAlerta();

                // This code only ever makes the alert visible. A message shown on an earlier
                // resume stays on screen even if a later load turns the flag off.
                if (_JogoViewModel.VisibilityMensagemJogo && !string.IsNullOrEmpty(_JogoViewModel.MensagemJogo) && txtMensagemAlerta != null)
                {
                    llMensagemAlerta.Visibility = ViewStates.Visible;
                    // ParseColor throws on a malformed color string. The catch then skips the
                    // remaining steps, so the text and click handler are not set.
                    llMensagemAlerta.SetBackgroundColor(Android.Graphics.Color.ParseColor(_JogoViewModel.CorBackgroundMensagemJogo));
                    txtMensagemAlerta.SetTextColor(Android.Graphics.Color.ParseColor(_JogoViewModel.CorMensagemJogo));
                    txtMensagemAlerta.Text = _JogoViewModel.MensagemJogo;
                    // Each resume that shows the message attaches the click handler once.
                    txtMensagemAlerta.Click -= TxtMensagemAlerta_Click;
                    txtMensagemAlerta.Click += TxtMensagemAlerta_Click;
                }               
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Abrir link url jogo.
        /// </summary>
        private void TxtMensagemAlerta_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "MatchAlertMessageClick", this);
                // Any failure to parse or open LinkJogo is swallowed, and the tap does nothing
                // further.
                this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(_JogoViewModel.LinkJogo)));     
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Share Result.
        /// </summary>
        private async Task ShareResult()
        {
            try
            {
                if (_JogoViewModel != null)
                {
                    string title = "Brasileirão";
                    string message = string.Empty;

                    // A null Jogo throws here. The catch swallows it and nothing is shared.
                    string t1 = _JogoViewModel.Jogo.T1;
                    string t2 = _JogoViewModel.Jogo.T2;
                    int? gt1 = _JogoViewModel.Jogo.Gt1;
                    int? gt2 = _JogoViewModel.Jogo.Gt2;
                    int? minutes = _JogoViewModel.Jogo.M;
                    // Any non-empty A value adds the "(+)" marker after the minutes.
                    var adicionalTime = !string.IsNullOrEmpty(_JogoViewModel.Jogo.A) ? "(+)" : string.Empty;
                    // Builds a tag such as "#" plus the first team's hashtag, "x", then the second
                    // team's hashtag.
                    var hashtagMatch = "#" + Core.Util.BuscaHashtagTime(t1) + "x" + Core.Util.BuscaHashtagTime(t2);

                    // S selects the message: null or 0 is the pre-match text, 1 and 2 are the two
                    // halves, 3 is the interval and 4 is full time. Any other value leaves message
                    // empty, and that empty text is what gets shared.
                    if (_JogoViewModel.Jogo.S == null || _JogoViewModel.Jogo.S == 0)
                    {
                        // Dt is parsed, converted to local time and formatted as day/month with
                        // the weekday name in the current culture.
                        var dtJogo = !string.IsNullOrEmpty(_JogoViewModel.Jogo.Dt) ? string.Format("{0:dd/MM (dddd)}", Convert.ToDateTime(_JogoViewModel.Jogo.Dt).ToLocalTime()) : string.Empty;
                        // A Dt string containing "23:59" gets only the date, with no " às HH:mm"
                        // part.
                        var hourJogo = !string.IsNullOrEmpty(dtJogo) && !_JogoViewModel.Jogo.Dt.Contains("23:59") ? " às " + string.Format("{0:HH:mm}", Convert.ToDateTime(_JogoViewModel.Jogo.Dt).ToLocalTime()) : string.Empty;
                        var localJogo = !string.IsNullOrEmpty(_JogoViewModel.Jogo.L) ? ", às " + _JogoViewModel.Jogo.L : string.Empty;

                        // With neither a date nor a venue the fallback text is shared.
                        if (!string.IsNullOrEmpty(dtJogo) || !string.IsNullOrEmpty(localJogo))
                        {
                            message = "Em breve, " + t1 + " x " + t2 + "! O jogo será " + dtJogo + hourJogo + localJogo + "! (via https://apps.example/android) #Brasileirão " + hashtagMatch;
                        }
                        else
                        {
                            message = "Em breve, " + t1 + " x " + t2 + "! Mais detalhes da data e local, em breve! (via https://apps.example/android) #Brasileirão " + hashtagMatch;
                        }
                    }
                    else if (_JogoViewModel.Jogo.S == 1)
                    {
                        // Example: T1 "A", Gt1 2, Gt2 1, T2 "B", M 30 and a non-empty A give "Jogo
                        // em andamento! A 2 x 1 B! 1º tempo | 30' (+)". A null goal count or
                        // minute prints as empty text.
                        message = "Jogo em andamento! " + t1 + " " + gt1 + " x " + gt2 + " " + t2 + "! 1º tempo | " + minutes + "' " + adicionalTime + " (via https://apps.example/android) #Brasileirao " + hashtagMatch;
                    }
                    else if (_JogoViewModel.Jogo.S == 2)
                    {
                        message = "Jogo em andamento! " + t1 + " " + gt1 + " x " + gt2 + " " + t2 + "! 2º tempo | " + minutes + "' " + adicionalTime + " (via https://apps.example/android) #Brasileirao " + hashtagMatch;
                    }
                    else if (_JogoViewModel.Jogo.S == 3)
                    {
                        message = "Intervalo de jogo! " + t1 + " " + gt1 + " x " + gt2 + " " + t2 + "! (via https://apps.example/android) #Brasileirao " + hashtagMatch;
                    }
                    else if (_JogoViewModel.Jogo.S == 4)
                    {
                        message = "Fim de jogo! " + t1 + " " + gt1 + " x " + gt2 + " " + t2 + "! (via https://apps.example/android) #Brasileirao " + hashtagMatch;
                    }

                    // Sharing goes through the platform share sheet. A failure lands in the empty
                    // catch below.
                    await CrossShare.Current.Share(new ShareMessage
                    {
                        Title = title,
                        Text = message
                    });
                }
            }
            catch (Exception ex)
            {
                
            }
        }


        private async Task AtualizaDados()
        {
            try
            {
                var online = Core.Util.NetWorkAvailable();

                // A new MainViewModel is created on every refresh only to read the championship
                // setting. The local variables shadow the fields of the same names.
                MainViewModel _MainViewModel = new MainViewModel();
                var campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();

                // Passes the match that came from the intent, not the view model's current Jogo.
                // The update runs even when offline, with online set to false.
                await _JogoViewModel.AtualizaDadosAsync(campeonato, online, jogo);

                if (!online)
                {
                    Toast.MakeText(Android.App.Application.Context, "Sem conexão com a internet!", ToastLength.Short).Show();
                }
            }
            catch (Exception)
            {
                // Any failure during the refresh, including the settings lookup, ends up as this
                // generic toast.
                Toast.MakeText(Android.App.Application.Context, "Erro ao atualizar dados...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Busca a configuração do banner e verifica se houve compra do app (anúncio grátis).
        /// </summary>
        private async void GetConfigBannerOnline()
        {
            UtilDataService service = new UtilDataService();
            
            var bannerConfig = string.Empty;
            JObject json = null;

            var campeonatoPadrao = await new UtilDataService().GetCampeonatoSetting();
            // An empty championship setting falls back to "primeiraDivisao", which is also what
            // selects the banner config below.
            campeonato = !string.IsNullOrEmpty(campeonatoPadrao) ? campeonatoPadrao : "primeiraDivisao";

            bannerConfig = await service.BuscaConfigBannerOnlineAsync(campeonato);

            // Both branches end in VerificaCompraApp, so the purchase check and banner choice run
            // whether or not a config string arrived.
            if (!string.IsNullOrEmpty(bannerConfig))
            {
                try
                {
                    json = JObject.Parse(bannerConfig);
                    // The explicit casts throw if either key is missing or of the wrong type; the
                    // defaults then stay and the purchase check still runs.
                    bannerAdmob = (bool)json["bannerAdmob"];
                    urlBanner = (string)json["urlBannerMatch"];
                }
                catch (Exception)
                {
                }

                VerificaCompraApp();
            }
            else
            {
                VerificaCompraApp();
            }
        }

        private async void VerificaCompraApp()
        {
            // The plugin instance is read outside the try, so the finally block can disconnect it
            // however the check ends.
            var inAppBilling = CrossInAppBilling.Current;
            try
            {
                // Offline or without billing, the AdView is hidden and neither banner nor
                // interstitial loads, so back leaves at once.
                if (inAppBilling != null && Core.Util.NetWorkAvailable())
                {
                    var productId = "remover_anuncios_seriea_parasempre";

                    var connected = await inAppBilling.ConnectAsync();

                    if (connected)
                    {
                        var items = await inAppBilling.GetPurchasesAsync(ItemType.InAppPurchase);

                        // True only when some purchase has the ad-removal product id. A null
                        // purchase list counts as not bought.
                        comprouApp = items?.Any(p => p.ProductId == productId) ?? false ? true : false;

                        SetBannerAppodeal();

                        LoadInterstitial();
                    }
                    else
                    {
                        // Failing to connect counts as not bought, so ads are loaded.
                        comprouApp = false;

                        SetBannerAppodeal();

                        LoadInterstitial();
                    }
                }
                else
                {
                    RemoveMargin();
                }
            }
            catch (Exception ex)
            {
                // On a billing exception, the banner follows the current comprouApp value and no
                // interstitial is loaded.
                SetBannerAppodeal();
            }
            finally
            {
                if (inAppBilling != null)
                {
                    // Disconnects after success, a failed connection or an exception alike.
                    await inAppBilling.DisconnectAsync();
                }
            }
        }

        public void RemoveMargin()
        {
            try
            {
                // Only the AdView is hidden here. The WebView keeps whatever visibility it already
                // had.
                var adView = FindViewById<Android.Gms.Ads.AdView>(Resource.Id.adView);
                adView.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Carrega o banner conforme a compra do app e a configuração.
        /// </summary>
        private void SetBannerAppodeal()
        {
            // Not bought with bannerAdmob true loads AdMob, and not bought with it false loads the
            // partner page. Bought hides the AdView.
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
        /// Carrega o banner admob
        /// </summary>
        private void CarregaBannerAdmob()
        {
            try
            {
                var adView = FindViewById<Android.Gms.Ads.AdView>(Resource.Id.adView);
                var BannerWebView = FindViewById<WebView>(Resource.Id.bannerWebView);
                // The two banners are exclusive: showing the AdView hides the WebView.
                adView.Visibility = ViewStates.Visible;
                BannerWebView.Visibility = ViewStates.Gone;
                Android.Gms.Ads.AdRequest adRequest = new Android.Gms.Ads.AdRequest.Builder().Build();
                adView.LoadAd(adRequest);

                UtilDroid.SetAnalyticsEvents("Ads", "AdsLoadAdmobHome", this);
            }
            catch (Exception ex)
            {
                // Any AdMob setup failure falls back to the partner banner.
                CarregaBannerPartner();
            }
        }

        /// <summary>
        /// Carrega o banner parceiros
        /// </summary>
        private void CarregaBannerPartner()
        {
            try
            {
                var adView = FindViewById<Android.Gms.Ads.AdView>(Resource.Id.adView);
                var BannerWebView = FindViewById<WebView>(Resource.Id.bannerWebView);
                adView.Visibility = ViewStates.Gone;
                BannerWebView.Visibility = ViewStates.Visible;
                // A new GUID in the query makes each URL unique, so a cached copy of the page is
                // not reused.
                BannerWebView.LoadUrl("https://storage.example/json/assets/bannerMatch.html?id=" + Guid.NewGuid().ToString());

                UtilDroid.SetAnalyticsEvents("Ads", "AdsLoadPartnerHome", this);
            }
            catch (Exception ex)
            {
                // A failure here closes the whole match screen.
                this.Finish();
            }
        }
        #endregion


        #region INTERFACES IMPLEMENTATION
        /// <summary>
        /// These interstitial callbacks have empty bodies and do nothing when called.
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
        {
        }

        #endregion

        public event System.EventHandler DisposeCalled;
        /// <summary>
        /// These are the IMvxEventSourceActivity events that the lifecycle overrides above raise
        /// around their base calls.
        /// </summary>
        public event System.EventHandler<MvvmCross.Base.MvxValueEventArgs<Android.OS.Bundle>> CreateWillBeCalled;
        public event System.EventHandler<MvvmCross.Base.MvxValueEventArgs<Android.OS.Bundle>> CreateCalled;
        public event System.EventHandler DestroyCalled;
        public event System.EventHandler<MvvmCross.Base.MvxValueEventArgs<Android.Content.Intent>> NewIntentCalled;
        public event System.EventHandler ResumeCalled;
        public event System.EventHandler PauseCalled;
        public event System.EventHandler StartCalled;
        public event System.EventHandler RestartCalled;
        public event System.EventHandler StopCalled;
        public event System.EventHandler<MvvmCross.Base.MvxValueEventArgs<Android.OS.Bundle>> SaveInstanceStateCalled;
        public event System.EventHandler<MvvmCross.Base.MvxValueEventArgs<MvvmCross.Platforms.Android.Views.Base.MvxStartActivityForResultParameters>> StartActivityForResultCalled;
        public event System.EventHandler<MvvmCross.Base.MvxValueEventArgs<MvvmCross.Platforms.Android.Views.Base.MvxActivityResultParameters>> ActivityResultCalled;
    }
}

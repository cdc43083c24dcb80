/*
 * Shows one team's screen. OnCreate reads the team name and a push-notification flag from the
 * launching intent and loads a single DetalhesViewModel. That view model is shared by three tabbed
 * fragments in a ViewPager. GetConfigBannerOnline then fetches an online banner config and hands
 * off to VerificaCompraApp, which checks an in-app purchase to pick an AdMob banner, a partner web
 * banner or none, and to load an interstitial. Leaving through the home button or the back key
 * goes through ShowInterstitial and then GoBack, which opens MainView when the screen came from a
 * push notification. The lifecycle overrides also raise MvvmCross activity events for outside
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
 
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Webkit;
 
using AndroidX.ViewPager.Widget;

using BrazilianFootball.Core.ViewModel;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Android.Views.InputMethods;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Base;
using MvvmCross.Droid.Support.V7.AppCompat;
using BrazilianFootball.Core;
using BrazilianFootball.Data;
using BrazilianFootball.Core.Model;
using Google.Android.Material.Tabs;
using BrazilianFootball.Droid.Views.Fragments;
using BrazilianFootball.Droid.Adapters;
using System.Collections.Concurrent;
using Plugin.InAppBilling;
using Android.Gms.Ads;
using AndroidX.Fragment.App;
using Firebase.Analytics;
using BrazilianFootball.Droid;
using BrazilianFootball.Droid.Ad;
using Android.Gms.Ads.Reward;
using Android.Net;
using Xamarin.Essentials;
using Plugin.CurrentActivity;
using Android.Content.Res;
using Newtonsoft.Json.Linq;

namespace BrazilianFootball.Droid.Views
{
    /// <summary>
    /// Rotation and keyboard changes do not recreate the activity, so OnCreate does not run again
    /// for them.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", Icon = "@drawable/ic_launcher", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
   public class TimeActivity : MvxAppCompatActivity, IMvxEventSourceActivity, IMvxDisposeSource
    {
        TabLayout tabLayout;
        ViewPager _viewPager;
        MvxViewPagerFragmentAdapter _adapter;
        /// <summary>
        /// Stays false until VerificaCompraApp finds the purchase; while true, neither a banner nor
        /// an interstitial is loaded.
        /// </summary>
        bool comprouApp;

        /// <summary>
        /// Overwritten from the online config's "bannerAdmob"; when false, SetBannerAppodeal uses
        /// the partner web banner instead of AdMob.
        /// </summary>
        private bool bannerAdmob = true;

        /// <summary>
        /// Stays null until LoadInterstitial builds it; while it is null or not loaded,
        /// ShowInterstitial just calls GoBack.
        /// </summary>
        Android.Gms.Ads.InterstitialAd FinalAd;
        /// <summary>
        /// Parsed from the "Pn" intent extra and read by GoBack to choose how the screen is left.
        /// </summary>
        bool isPushNotification;
        /// <summary>
        /// Filled from the config's "urlBannerTeam"; while empty, touching the web banner does
        /// nothing.
        /// </summary>
        string urlBanner = String.Empty;
        string campeonato = string.Empty;
        Firebase.Analytics.FirebaseAnalytics firebaseAnalytics;

        /// <summary>
        /// Static, so it holds whichever TimeActivity instance most recently ran OnCreate.
        /// </summary>
        public static Android.Content.Context GetContext;

        /// <summary>
        /// Typed access to the MvvmCross ViewModel; OnCreate assigns a fresh DetalhesViewModel here
        /// instead of getting one from navigation.
        /// </summary>
        public DetalhesViewModel _DetalhesViewModel
        {
            get { return (DetalhesViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            GetContext = this;

            var nightModeFlags = GetContext.Resources.Configuration.UiMode;
            // Only the exact combination NightYes plus TypeNormal counts as night. Any other UI
            // mode type bits make the check false, and the light theme is used.
            bool isNightMode = nightModeFlags == (UiMode.NightYes | UiMode.TypeNormal);

            if (!isNightMode)
            {
                // The light theme is set before base.OnCreate and SetContentView, so the layout is
                // inflated with it.
                GetContext.SetTheme(Resource.Style.Theme_Light);
            }

            // CreateWillBeCalled is raised before base.OnCreate and CreateCalled after it, so
            // listeners see both sides of creation.
            CreateWillBeCalled?.Raise(this, bundle);

            base.OnCreate(bundle);

            CreateCalled?.Raise(this, bundle);

            // Code that reads CrossCurrentActivity finds this activity from here on.
            CrossCurrentActivity.Current.Activity = this;

            SetContentView(Resource.Layout.TimeView);

            // This is async void, so it returns at its first await and OnCreate goes on. The ad
            // decision finishes later, and it looks up views, so it must start after
            // SetContentView.
            GetConfigBannerOnline();

            if (isNightMode)
            {
                // The dark theme is applied only after the layout has been inflated.
                GetContext.SetTheme(Resource.Style.Theme_Dark);
            }

            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);

            AndroidX.AppCompat.Widget.Toolbar appBar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.MyToolbar);
            SetSupportActionBar(appBar);

            this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            String TimeItem = Intent.GetStringExtra("TimeItem");
            // Boolean.Parse throws if "Pn" is missing or is not "true" or "false" (in any case),
            // so every launcher must pass it as a string.
            isPushNotification = Boolean.Parse(Intent.GetStringExtra("Pn"));

            TextView txtTimeName = FindViewById<TextView>(Resource.Id.txtTimeName);
            txtTimeName.Text = TimeItem;

            _DetalhesViewModel = new DetalhesViewModel();
            // Data is loaded before the adapter is built, so all three fragments bind to this same
            // loaded instance.
            _DetalhesViewModel.LoadData(TimeItem);
            Title = TimeItem;
            
            // Titles are empty because the tabs show icons set by ChangeIcon.
            List<MvxViewPagerFragmentAdapter.FragmentInfo> fragments = new List<MvxViewPagerFragmentAdapter.FragmentInfo>
            {
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof (TimeDetalhesFragment),
                    Title = "",
                    ViewModel = _DetalhesViewModel
                },

                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof (TimeJogosFragment),
                    Title = "",
                    ViewModel = _DetalhesViewModel
                },
                 new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof (TimeElencoFragment),
                    Title = "",
                    ViewModel = _DetalhesViewModel
                }
            };

            _viewPager = FindViewById<ViewPager>(Resource.Id.TimeViewPager);
            _adapter = new MvxViewPagerFragmentAdapter(this, SupportFragmentManager, fragments);
            _viewPager.Adapter = _adapter;

            tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            // SetupWithViewPager creates one tab per adapter page, giving the tab positions 0 to 2
            // that ChangeIcon uses.
            tabLayout.SetupWithViewPager(_viewPager);

            tabLayout.TabSelected += (sender, e) =>
            {
                var selectedTab = e.Tab;
                var currentSelectedPosition = selectedTab.Position;
                ChangeIcon(currentSelectedPosition);
            };

            // The handler is attached after setup, so the first tab's icons and analytics event
            // are set here explicitly.
            ChangeIcon(0);

            var BannerWebView = FindViewById<Android.Webkit.WebView>(Resource.Id.bannerWebView);
            BannerWebView.Touch += BannerWebView_Touch;

            // Only a toast is shown; setup and data loading continue without a connection.
            if (!Util.NetWorkAvailable())
            {
                Toast.MakeText(Android.App.Application.Context, "Sem conexão com a internet!", ToastLength.Short).Show();
            }
        }

        private void BannerWebView_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                // Acting only on Down opens the link once per tap rather than once for each move
                // or up event.
                if (e.Event.Action == MotionEventActions.Down)
                {
                    if (!String.IsNullOrEmpty(urlBanner))
                    {
                        var uri = Android.Net.Uri.Parse(urlBanner);
                        var intent = new Intent(Intent.ActionView, uri);
                        StartActivity(intent);
                        UtilDroid.SetAnalyticsEvents("Banner", "BannerClickTeam", this);
                    }
                }
            }
            catch (Exception)
            { 
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // The toolbar's up button follows the same ad-then-leave path as the device back
                // key, and returns true to consume the click.
                ShowInterstitial();

                UtilDroid.SetAnalyticsEvents("Events", "TeamGobackVirtualClick", this);

                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called here; leaving happens in GoBack, either right away
            // or after the ad closes.
            ShowInterstitial();

            UtilDroid.SetAnalyticsEvents("Events", "TeamGobackDeviceClick", this);
        }

        public void LoadInterstitial()
        {
            try
            {
                // Skipped for buyers. It is called only from VerificaCompraApp, after comprouApp
                // has been set.
                if (!comprouApp)
                {
                    string AdForFullPageApp = "ca-app-pub-0000000000000000/0000000000";

                    FinalAd = AdWrapper.ConstructFullPageAdd(this, AdForFullPageApp);
                    var listener = new adlistener();
                    listener.AdLoaded += delegate { };
                    FinalAd.AdListener = listener;
                    // Closing the ad calls GoBack, so navigation finishes only after the user
                    // dismisses it.
                    FinalAd.RewardedVideoAdClosed += FinalAd_RewardedVideoAdClosed;
                    FinalAd.RewardedVideoAdFailedToLoad += FinalAd_RewardedVideoAdFailedToLoad;
                    AdWrapper.CustomBuild(FinalAd);
                }
            }
            catch (Exception)
            {
            }
        }

        public void ShowInterstitial()
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Ads", "AdsShowInterstitialTeam", this);

                // When the ad is shown, this method does not navigate; the closed handler does.
                // Otherwise, and on any error, the screen is left immediately.
                if (FinalAd != null && FinalAd.IsLoaded)
                {
                    FinalAd.Show();
                }
                else
                {
                    GoBack();
                }
            }
            catch (Exception)
            {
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

        /// <summary>
        /// From a push notification, MainView is started and this activity finished. Otherwise
        /// base.OnBackPressed runs the default back behaviour, which skips this class's override
        /// and so does not loop into ShowInterstitial.
        /// </summary>
        private void GoBack()
        {
            if (isPushNotification)
            {
                StartActivity(new Intent(this, typeof(MainView)));
                this.Finish();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        protected override void OnResume()
        {
            // Runs on every resume, so the alert is fetched again each time the user returns. It
            // is async void and finishes after base.OnResume.
            GetMensagemAlert();

            base.OnResume();
            ResumeCalled?.Raise(this);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            RestartCalled?.Raise(this);
        }

        /// <summary>
        /// Destroy, Pause, Stop and SaveInstanceState events are raised before the base call;
        /// Resume, Start, Restart and NewIntent events are raised after it.
        /// </summary>
        protected override void OnDestroy()
        {
            DestroyCalled?.Raise(this);
            base.OnDestroy();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            NewIntentCalled?.Raise(this, intent);
        }

        protected override void OnPause()
        {
            PauseCalled?.Raise(this);
            base.OnPause();
        }

        protected override void OnStart()
        {
            UtilDroid.SetAnalyticsEvents("Team", "TeamView", this);

            base.OnStart();
            StartCalled?.Raise(this);
        }

        protected override void OnStop()
        {
            StopCalled?.Raise(this);
            base.OnStop();
        }

        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            // Listeners are notified before the base call actually starts the activity.
            StartActivityForResultCalled?.Raise(this, new MvxStartActivityForResultParameters(intent, requestCode));
            base.StartActivityForResult(intent, requestCode);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            SaveInstanceStateCalled?.Raise(this, outState);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }

        public event EventHandler DisposeCalled;

        /// <summary>
        /// These event-source members are raised from the matching lifecycle overrides above for
        /// MvvmCross listeners.
        /// </summary>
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

        private async void GetConfigBannerOnline()
        {
            UtilDataService util = new UtilDataService();

            String BannerJSON = string.Empty;
            JObject JSON = null;

            // An empty setting falls back to "primeiraDivisao", which then selects the banner
            // config to fetch.
            campeonato = await new UtilDataService().GetCampeonatoSetting();

            if (String.IsNullOrEmpty(campeonato))
            {
                campeonato = "primeiraDivisao";
            }

            BannerJSON = await util.BuscaConfigBannerOnlineAsync(campeonato);

            if (!String.IsNullOrEmpty(BannerJSON))
            {
                try
                {
                    JSON = JObject.Parse(BannerJSON);

                    // An explicit cast throws if "bannerAdmob" is missing or not a boolean; the
                    // defaults then stay and the billing check still runs.
                    bannerAdmob = (bool)JSON["bannerAdmob"];
                    // A missing "urlBannerTeam" casts to null, which the touch handler's
                    // IsNullOrEmpty check already treats as no link.
                    urlBanner = (string)JSON["urlBannerTeam"];
                }
                catch (Exception)
                {
                }

                // Both branches reach VerificaCompraApp, so the purchase check and ad setup run
                // even when the config is empty or fails to parse.
                VerificaCompraApp();
            }
            else
            {
                VerificaCompraApp();
            }
        }

        /// <summary>
        /// Without billing or a network, only RemoveMargin runs, so there is no banner and no
        /// interstitial. If billing does not connect, the user is treated as not having bought. On
        /// an exception, SetBannerAppodeal runs with the current comprouApp but no interstitial is
        /// loaded.
        /// </summary>
        private async void VerificaCompraApp()
        {
          var  productId = "remover_anuncios_seriea_parasempre";

            var billing = CrossInAppBilling.Current;

            try
            {
                if (billing != null && Util.NetWorkAvailable())
                {
                    var connected = await billing.ConnectAsync();
                    if (connected)
                    {
                        //check purchases

                        var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                        // A null purchase list counts as not purchased. Purchased is true only if
                        // some purchase's ProductId equals productId exactly.
                        bool purchased = purchases?.Any(p => p.ProductId == productId) ?? false;

                        if (purchased)
                        {
                            comprouApp = true;
                        }
                        else
                        {
                            comprouApp = false;
                        }

                        SetBannerAppodeal();
                        LoadInterstitial();
                    }
                    else
                    {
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
                SetBannerAppodeal();
            }
            finally
            {
                //Disconnect, it is okay if we never connected
                if (billing != null)
                    await billing.DisconnectAsync();
            }
        }
 
        private void ChangeIcon(int posicao)
        {
            try
            {
                // Each case sets all three icons, so nothing from the previous selection remains,
                // and logs that tab's analytics event. Positions outside 0 to 2 change nothing.
                switch (posicao)
                {
                    case 0:

                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.iconReportSports);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.iconTabMatchsSel);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.iconReportUser);

                        UtilDroid.SetAnalyticsEvents("TeamView", "TeamDetails", this);

                        break;

                    case 1:

                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.iconTabReportSel);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.iconTabMatch);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.iconReportUser);

                        UtilDroid.SetAnalyticsEvents("TeamView", "TeamMatches", this);

                        break;

                    case 2:

                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.iconTabReportSel);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.iconTabMatchsSel);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.iconTabUser);

                        UtilDroid.SetAnalyticsEvents("TeamView", "TeamPlayers", this);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        public void RemoveMargin()
        {
            try
            {
                var mAdView = FindViewById<Android.Gms.Ads.AdView>(Resource.Id.adView);
                // Only the AdView is hidden; the web banner keeps whatever visibility it had.
                mAdView.Visibility = ViewStates.Gone;
            }
            catch (Exception)
            {
            }
        }

        private void SetBannerAppodeal()
        {
            // For a non-buyer, bannerAdmob picks AdMob or the partner banner; a buyer gets
            // RemoveMargin.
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

        private void CarregaBannerAdmob()
        {
            try
            {
                AdView adView = FindViewById<AdView>(Resource.Id.adView);
                var BannerWebView = FindViewById<Android.Webkit.WebView>(Resource.Id.bannerWebView);

                adView.Visibility = ViewStates.Visible;
                // Only one banner is visible at a time: this path shows the AdView and hides the
                // web view.
                BannerWebView.Visibility = ViewStates.Gone;

                AdRequest adRequest = new AdRequest.Builder().Build();
                adView.LoadAd(adRequest);

                UtilDroid.SetAnalyticsEvents("Ads", "AdsLoadAdmobHome", this);
            }
            catch (Exception)
            {
                // If the AdMob setup throws, the partner web banner is tried instead.
                CarregaBannerPartner();
            }
        }

        private void CarregaBannerPartner()
        {
            try
            {
                AdView adView = FindViewById<AdView>(Resource.Id.adView);
                var BannerWebView = FindViewById<Android.Webkit.WebView>(Resource.Id.bannerWebView);

                adView.Visibility = ViewStates.Gone;
                BannerWebView.Visibility = ViewStates.Visible;

                // A new Guid gives each load a distinct URL, so a response cached for an earlier
                // URL does not match.
                BannerWebView.LoadUrl("https://banners.example/json/assets/bannerTeam.html?id=" + Guid.NewGuid().ToString());

                UtilDroid.SetAnalyticsEvents("Ads", "AdsLoadPartnerHome", this);
            }
            catch (Exception)
            {
                // If even the partner banner fails, the activity is closed.
                Finish();
            }
        }

        async void GetMensagemAlert()
        {
            try
            {
                TextView txtMensagemAlerta = FindViewById<TextView>(Resource.Id.txtMensagemAlerta);
                LinearLayout llMensagemAlerta = FindViewById<LinearLayout>(Resource.Id.llMensagemAlerta);
                await _DetalhesViewModel.BuscaDadosMensagemAlerta();

                // The alert shows only when the view model flags it visible and its message is
                // non-empty; its colours are parsed from the view model's strings.
                if (_DetalhesViewModel.VisibilityMensagemTime && !String.IsNullOrEmpty(_DetalhesViewModel.MensagemTime))
                {
                    if (txtMensagemAlerta != null)
                    {
                        llMensagemAlerta.Visibility = ViewStates.Visible;
                        llMensagemAlerta.SetBackgroundColor(Android.Graphics.Color.ParseColor(_DetalhesViewModel.CorBackgroundMensagemTime));

                        txtMensagemAlerta.SetTextColor(Android.Graphics.Color.ParseColor(_DetalhesViewModel.CorMensagemTime));
                        txtMensagemAlerta.Text = _DetalhesViewModel.MensagemTime;
                        // Removing and then adding the handler keeps exactly one subscription,
                        // even though this runs on every resume.
                        txtMensagemAlerta.Click -= TxtMensagemAlerta_Click;
                        txtMensagemAlerta.Click += TxtMensagemAlerta_Click;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void TxtMensagemAlerta_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "TeamAlertMessageClick", this);

                // A missing or malformed LinkTime throws here, and the exception is swallowed.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(_DetalhesViewModel.LinkTime)));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// These interstitial callbacks take no action; the ad flow is driven by the FinalAd events
        /// wired in LoadInterstitial.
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
    }
}

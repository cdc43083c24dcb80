/*
 * Shows one news item, passed as JSON in the "NoticiaItem" intent extra, in a WebView, with a
 * banner and a full-screen ad around it. Setup runs as a chain: OnCreate starts
 * GetConfigBannerOnline, which reads the championship setting and then its banner config, and
 * VerificaCompraApp then asks the billing plugin whether the ad-removal product was bought, and
 * that result drives SetBannerAppodeal and LoadInterstitial. Leaving the screen by toolbar Home or
 * device Back goes through ShowInterstitial, and GoBack runs either at once or when the ad closes.
 * The fields comprouApp, bannerAdmob, urlBanner and FinalAd carry state between these steps.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Base;
using MvvmCross.Droid.Support.V7.AppCompat;
using BrazilianFootball.Core.ViewModel;
using BrazilianFootball.Core;
using Android.Webkit;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using BrazilianFootball.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrazilianFootball.Droid.Ad;
using Android.Views.Animations;
using Plugin.InAppBilling;
using Plugin.CurrentActivity;
using Firebase.Analytics;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;

namespace BrazilianFootball.Droid.Views
{
    [Activity(Label = "Brasileirão", Theme = "@style/AppTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class NoticiaItemActivity : MvxAppCompatActivity
    {
        /// <summary>
        /// Stays false unless the billing plugin reports a purchase of the ad-removal product;
        /// while false, both banner and interstitial are loaded.
        /// </summary>
        private bool comprouApp;
        private UtilDroid utilDroid;

        private BrazilianFootball.Core.Model.Noticia noticiaItem;

        private InterstitialAd FinalAd;
        /// <summary>
        /// Defaults to true, so the AdMob banner is used unless the online config sets it
        /// otherwise.
        /// </summary>
        private bool bannerAdmob = true;
        /// <summary>
        /// While empty, touches on the partner banner do nothing.
        /// </summary>
        private string urlBanner = string.Empty;
        private string campeonato = string.Empty;
        private FirebaseAnalytics firebaseAnalytics;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            utilDroid = new UtilDroid();
            // Keeps the display awake for as long as this window is shown.
            Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
            base.OnCreate(savedInstanceState);
            // Registers this screen as the current activity so plugins that read it, such as the
            // billing plugin used below, act on this activity.
            CrossCurrentActivity.Current.Activity = this;
            SetContentView(Resource.Layout.NewsitemView);
            // Async and not awaited: it returns at its first pending await, so the rest of
            // OnCreate runs while the banner config is fetched.
            GetConfigBannerOnline();
            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);
            SetEvents();
            AndroidX.AppCompat.Widget.Toolbar myToolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(myToolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            string getNews = Intent.GetStringExtra("NoticiaItem");
            CarregaNoticia(getNews);

        }

        protected override void OnStart()
        {
            UtilDroid.SetAnalyticsEvents("News", "NewsItemView", this);
            base.OnStart();
            StartCalled.Raise(this);
        }
        protected override void OnResume()
        {
            base.OnResume();
            ResumeCalled.Raise(this);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            RestartCalled.Raise(this);
        }

        private void SetEvents()
        {
            try
            {
                WebView BannerWebView = FindViewById<WebView>(Resource.Id.webViewAd);
                BannerWebView.Touch += BannerWebView_Touch;
            }
            catch (Exception) { }
        }

        private void BannerWebView_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                // Reacts only to the initial press, so one tap opens the link once and not again
                // on move or release.
                if (e.Event.Action == MotionEventActions.Down && !string.IsNullOrEmpty(urlBanner))
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse(urlBanner);
                    Intent intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);
                    UtilDroid.SetAnalyticsEvents("Banner", "BannerClickNewsItem", this);
                }

            }
            catch (Exception)
            { }
        }

        private async void GetConfigBannerOnline()
        {
            UtilDataService util = new UtilDataService();
            string json = string.Empty;
            JObject jObj = null;

            string resposta = await new UtilDataService().GetCampeonatoSetting();
            // With no stored setting, "primeiraDivisao" is used to pick which banner config to
            // fetch.
            campeonato = !string.IsNullOrEmpty(resposta) ? resposta : "primeiraDivisao";

            json = await util.BuscaConfigBannerOnlineAsync(campeonato);
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    jObj = JObject.Parse(json);
                    // Both keys are read from the config JSON, as bool and string; a malformed
                    // config or a missing key keeps the defaults.
                    bannerAdmob = (bool)jObj["bannerAdmob"];
                    urlBanner = (string)jObj["urlBannerNews"];
                }
                catch (Exception)
                { }
                // Called on both branches, so the purchase check and ad loading run even when no
                // config was returned.
                VerificaCompraApp();
            }
            else
            {
                VerificaCompraApp();
            }
        }

        private async void VerificaCompraApp()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                // Without a billing plugin or network, only the AdView is hidden; no banner or
                // interstitial is loaded, so Back leaves the screen directly.
                if (billing != null && BrazilianFootball.Core.Util.NetWorkAvailable())
                {
                    var productId = "remover_anuncios_seriea_parasempre";
                    var connected = await billing.ConnectAsync(true);
                    // A failed connection is treated as not purchased, so ads are shown.
                    if (!connected)
                    {
                        comprouApp = false;
                        SetBannerAppodeal();
                        LoadInterstitial();
                        return;
                    }
                    var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                    // True only when some purchase has exactly this product id; a null purchase
                    // list counts as not purchased.
                    comprouApp = (purchases?.Any(p => p.ProductId == productId)) ?? false;
                    SetBannerAppodeal();
                    LoadInterstitial();
                }
                else
                {
                    RemoveMargin();
                }
            }
            catch (Exception)
            {
                // On an error only the banner is set up, without an interstitial.
                SetBannerAppodeal();
            }
            finally
            {
                // Runs on every path, including the early return after a failed connection.
                if (billing != null)
                    await billing.DisconnectAsync();
            }
        }

        public void RemoveMargin()
        {
            try
            {
                // Only the AdMob view is hidden; the partner WebView keeps its current visibility.
                AdView mAdView = (AdView)FindViewById(Resource.Id.adView);
                mAdView.Visibility = ViewStates.Gone;
            }
            catch (Exception) { }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Navigation is left to ShowInterstitial, which either shows the ad and navigates
                // when it closes, or calls GoBack directly.
                ShowInterstitial();
                UtilDroid.SetAnalyticsEvents("Events", "NewsItemGobackVirtualClick", this);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// base.OnBackPressed is not called here; GoBack decides where Back leads.
        /// </summary>
        public override void OnBackPressed()
        {
            ShowInterstitial();
            UtilDroid.SetAnalyticsEvents("Events", "NewsItemGobackDeviceClick", this);

        }

        public void LoadInterstitial()
        {
            try
            {
                // Nothing is built when the app was bought, so FinalAd stays null and
                // ShowInterstitial falls straight through to GoBack.
                if (!comprouApp)
                {
                    var instId = "ca-app-pub-0000000000000000/0000000000";
                    FinalAd = AdWrapper.ConstructFullPageAdd(this, instId);
                    var adListener = new adlistener();
                    adListener.AdLoaded += delegate
                    {
                    };
                    FinalAd.AdListener = adListener;
                    // Closing the ad is what triggers GoBack after it was shown.
                    FinalAd.RewardedVideoAdClosed += FinalAd_RewardedVideoAdClosed;
                    FinalAd.RewardedVideoAdFailedToLoad += FinalAd_RewardedVideoAdFailedToLoad;
                    AdWrapper.CustomBuild(FinalAd);

                }
            }
            catch (Exception)
            { }
        }

        public void ShowInterstitial()
        {
            try
            {
                // An ad still loading is not waited for; the user leaves at once.
                if (FinalAd != null && FinalAd.IsLoaded == true)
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

        private void FinalAd_RewardedVideoAdClosed(object sender, System.EventArgs e)
        {
            GoBack();
        }

        private void GoBack()
        {
            // Items with Pn set, or an item that failed to load, lead to a fresh MainView instead
            // of the previous screen.
            if (noticiaItem != null && !noticiaItem.Pn)
            {
                base.OnBackPressed();
            }
            else
            {
                this.StartActivity(new Intent(this, typeof(MainView)));
                this.Finish();
            }
        }

        private void CarregaNoticia(string noticia)
        {
            try
            {
                // The parameter only gates on emptiness; the object is then deserialized again
                // from the same intent extra.
                if (!string.IsNullOrEmpty(noticia))
                {
                    noticiaItem = JsonConvert.DeserializeObject<BrazilianFootball.Core.Model.Noticia>(Intent.GetStringExtra("NoticiaItem"));

                    var webView = FindViewById<WebView>(Resource.Id.webView);
                    webView.SetWebViewClient(new MyWebViewClient());
                    webView.Settings.JavaScriptEnabled = true;
                    webView.LoadUrl(noticiaItem.L);
                }
            }
            catch (Exception)
            {
                // A bad JSON payload or a missing view closes the screen instead of showing an
                // empty page.
                this.Finish();
            }
        }


        public void LoadProgressBar(bool status)
        {
        }

        private void SetBannerAppodeal()
        {
            // Purchased copies get no banner at all; otherwise the config flag chooses AdMob or
            // the partner page.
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
                AdView mAdView = (AdView)FindViewById(Resource.Id.adView);
                WebView webViewAd = FindViewById<WebView>(Resource.Id.webViewAd);
                mAdView.Visibility = ViewStates.Visible;
                // Exactly one of the two banner views is visible at a time.
                webViewAd.Visibility = ViewStates.Gone;
                AdRequest adRequest = new AdRequest.Builder().Build();
                mAdView.LoadAd(adRequest);
                UtilDroid.SetAnalyticsEvents("Ads", "AdsLoadAdmobHome", this);

            }
            catch (Exception)
            {
                // If AdMob setup throws, the partner banner is tried instead.
                CarregaBannerPartner();
            }
        }

        private void CarregaBannerPartner()
        {
            try
            {
                AdView mAdView = (AdView)FindViewById(Resource.Id.adView);
                WebView webViewAd = FindViewById<WebView>(Resource.Id.webViewAd);
                mAdView.Visibility = ViewStates.Gone;
                webViewAd.Visibility = ViewStates.Visible;
                // The new GUID in the query makes each load request a distinct URL.
                webViewAd.LoadUrl("https://assets.example/json/assets/" + "bannerNews" + ".html" + "?id=" + Guid.NewGuid());
                UtilDroid.SetAnalyticsEvents("Ads", "AdsLoadPartnerHome", this);

            }
            catch (Exception)
            {
                // If the partner banner cannot be set up either, the whole screen is closed.
                Finish();
            }
        }

        protected override void OnDestroy()
        {
            // A full-screen ad that is ready when the screen is destroyed is shown at that point;
            // closing it no longer navigates from this screen, which is already gone.
            if (FinalAd != null && FinalAd.IsLoaded)
            {
                FinalAd.RewardedVideoAdClosed -= FinalAd_RewardedVideoAdClosed;
                FinalAd.Show();
            }
            DestroyCalled.Raise(this);
            base.OnDestroy();
        }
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

        public class MyWebViewClient : WebViewClient
        {
            /// <summary>
            /// Loads every link in the same WebView and returns true, so article links stay inside
            /// the app instead of opening a browser.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                view.LoadUrl(url);
                return true;
            }

            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
            }

            public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
            {
                base.OnReceivedError(view, errorCode, description, failingUrl);
            }
        }

        #region Events
        /// <summary>
        /// Lifecycle events raised from the matching overrides; in this class only Destroy, Resume,
        /// Start and Restart are raised.
        /// </summary>
        public event EventHandler DisposeCalled;
        public event EventHandler DestroyCalled;
        public event EventHandler ResumeCalled;
        public event EventHandler PauseCalled;
        public event EventHandler StartCalled;
        public event EventHandler RestartCalled;
        public event EventHandler StopCalled;

        #endregion

    }
}

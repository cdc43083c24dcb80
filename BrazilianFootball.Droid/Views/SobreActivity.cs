/*
 * Shows an about screen whose cards each open an outside destination with an ACTION_VIEW or
 * ACTION_SEND intent, and most handlers log an analytics event first. OnCreate loads the layout,
 * wires every click handler in SetEvents, logs the screen view, and then installs the toolbar so
 * its Up arrow can close the screen through OnOptionsItemSelected. The handlers share no state and
 * do not depend on each other. Their failures are swallowed: some catch every Exception, and
 * others catch only ActivityNotFoundException.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using AndroidX.CardView.Widget;
using MvvmCross.Droid.Support.V7.AppCompat;
using Java.Util;
using Microsoft.AppCenter.Analytics;
using Firebase.Analytics;

namespace BrazilianFootball.Droid.Views
{
    /// <summary>
    /// About screen with links to rating, social channels, feedback, other apps and the privacy
    /// policy.
    /// </summary>
    [Activity(Label = "Sobre", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/AppTheme")]
    public class SobreActivity : MvxAppCompatActivity
    {
        FirebaseAnalytics firebaseAnalytics;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The window flag must be added before base.OnCreate builds the window, so the status
            // bar background can be drawn.
            this.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.UI_Sobre);
            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);


            // Create your application here
            SetEvents();
            UtilDroid.SetAnalyticsEvents("About", "AboutView", this);



            // SupportActionBar is non-null only after SetSupportActionBar, so these calls must
            // stay in this order.
            var toolbar = base.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.SobreToolbar);
            base.SetSupportActionBar(toolbar);
            base.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }
        protected override void OnResume()
        {
            base.OnResume();
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Android.Resource.Id.Home is the id the framework gives the toolbar's Up arrow. The
            // base call still runs for every item, so other menu handling is unchanged.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Each id here must exist in UI_Sobre. A missing id gives null, and nothing in this method
        /// or in OnCreate catches the resulting exception.
        /// </summary>
        private void SetEvents()
        {
            var linkNews = FindViewById<TextView>(Resource.Id.linkFonteNews);
            // Makes the links inside the text clickable; tapping the text opens the privacy policy.
            linkNews.MovementMethod = LinkMovementMethod.Instance;
            linkNews.Click += LinkFonteNews_Click;

            CardView cdvRate = FindViewById<CardView>(Resource.Id.cdvRate);
            cdvRate.Click += CdvRate_Click;
            CardView cdvShare = FindViewById<CardView>(Resource.Id.cdvShare);
            cdvShare.Click += CdvShare_Click;
            CardView cdvInstagram = FindViewById<CardView>(Resource.Id.cdvInstagram);
            cdvInstagram.Click += CdvInstagram_Click;
            CardView cdvTwitter = FindViewById<CardView>(Resource.Id.cdvTwitter);
            cdvTwitter.Click += CdvTwitter_Click;
            CardView cdvYoutube = FindViewById<CardView>(Resource.Id.cdvYoutube);
            cdvYoutube.Click += CdvYoutube_Click;
            CardView cdvFeedback = FindViewById<CardView>(Resource.Id.cdvFeedback);
            cdvFeedback.Click += CdvFeedback_Click;
            CardView cdvOutrosApps = FindViewById<CardView>(Resource.Id.cdvOutrosApps);
            cdvOutrosApps.Click += CdvOutrosApps_Click;
            CardView cdvPolitica = FindViewById<CardView>(Resource.Id.cdvPoliticaPrivacidade);
            cdvPolitica.Click += CdvPoliticaPrivacidade_Click;
            CardView cdvDalteto = FindViewById<CardView>(Resource.Id.cdvDalteto);
            cdvDalteto.Click += CdvDalteto_Click;
        }
        private void LinkFonteNews_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts an activity inside the app, while the privacy policy card opens a web
                // page in an outside app.
                Intent intent = new Intent(this, typeof(PoliticaPrivacidadeActivity));
                StartActivity(intent);
            }
            catch (Exception ex)
            { }
        }
        private void CdvRate_Click(object sender, EventArgs e)
        {
            try
            {
                // The event is logged before the intent starts, so the click is counted even when
                // neither the store app nor a browser opens.
                UtilDroid.SetAnalyticsEvents("Events", "AboutRateAppClick", this);
                // The market: scheme opens the Play Store app. When no app handles it, the catch
                // falls back to the web page. Only ActivityNotFoundException is caught, so a
                // failure of the fallback is not handled.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + this.PackageName)));
            }
            catch (ActivityNotFoundException ex)
            {
                // Both URIs are built from this.PackageName, so the store app and the web fallback
                // point at the same app listing.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + this.PackageName)));
            }
        }
        /// <summary>
        /// Only logs the click. No share intent is started.
        /// </summary>
        private async void CdvShare_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "AboutShareNULLClick", this);
            }
            catch (Exception ex)
            { }
        }
        private void CdvInstagram_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "AboutInstagramClick", this);
                // An https ACTION_VIEW intent lets the system choose an installed app or a
                // browser. Any failure is swallowed and the user sees nothing.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://instagram.com/tvdobrasileirao")));
            }
            catch (Exception ex)
            { }
        }
        private void CdvTwitter_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "AboutXcomClick", this);
                // Works like the Instagram card: it logs the click, opens the URI in whatever app
                // handles it, and ignores failures.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://mobile.x.com/tvdobrasileirao")));
            }
            catch (Exception ex)
            { }
        }
        private void CdvYoutube_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "AboutYoutubeClick", this);
                // The query parameter is part of the URI handed to the viewer. This code only
                // passes it along and does not inspect it.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.youtube.com/@TVdoBrasileirao?sub_confirmation=1")));
            }
            catch (Exception ex)
            { }
        }
        private void CdvFeedback_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "AboutFeedbackClick", this);
                Intent email = new Intent(Intent.ActionSend);
                email.SetType("plain/text");
                // Intent.ExtraEmail expects a string array of recipients, even when there is only
                // one address.
                email.PutExtra(Intent.ExtraEmail, new String[] { "support@dalteto.com" });
                // The subject is fixed, so every feedback mail from this screen arrives with the
                // same subject line.
                email.PutExtra(Intent.ExtraSubject, "Feedback - Brasileirão (Android)");
                // The chooser lets the user pick a mail app. Because the MIME type is
                // "plain/text", the list may not include every mail client.
                StartActivity(Intent.CreateChooser(email, ""));
            }
            catch (Exception ex)
            { }
        }
        private void CdvOutrosApps_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "AboutOtherAppsClick", this);
                // Only ActivityNotFoundException is caught here and below, so any other exception
                // from StartActivity is rethrown.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/developer?id=Dalteto")));
            }
            catch (ActivityNotFoundException ex)
            { }
        }
        private void CdvPoliticaPrivacidade_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "AboutPrivacyPolicyClick", this);
                // Opens the hosted policy page in an outside app, unlike the text link, which
                // stays inside the app.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://dalteto.blob.core.windows.net/apps/politicadeprivacidade.html")));
            }
            catch (ActivityNotFoundException ex)
            { }
        }
        private void CdvDalteto_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Events", "AboutDaltetoClick", this);
                // Opens the same site as the card in SettingsActivity, but that screen logs
                // through its own Firebase bundle, and this one logs through
                // UtilDroid.SetAnalyticsEvents.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.dalteto.com")));
            }
            catch (Exception ex)
            { }
        }
    }
}

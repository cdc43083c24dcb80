/*
 * Shows the privacy policy and terms texts with tappable links under a toolbar whose Home button
 * closes the screen, logging a view event when created.
 */
using Android.App;
using Android.Content.PM;
using MvvmCross.Droid.Support.V7.AppCompat;
using Android.Gms.Ads;
using Android.Widget;
using Android.Content;
using Firebase.Analytics;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;
using Android.Text.Method;
using Android.Graphics;
using Android.Net;

namespace BrazilianFootball.Droid.Views
{
    [Activity(Label = "Política de privacidade", Theme = "@style/AppTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class PoliticaPrivacidadeActivity : MvxAppCompatActivity
    {

        private FirebaseAnalytics firebaseAnalytics;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Keeps the display awake while this screen is shown.
            Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PoliticaPrivacidadeView);

            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);
            SetEvents();

            UtilDroid.SetAnalyticsEvents("PrivacyPolicy", "PrivalyPolicyView", this);

            AndroidX.AppCompat.Widget.Toolbar myToolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(myToolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Finish closes the screen, and the call still falls through to the base handler,
            // whose result is returned.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }

        private void SetEvents()
        {
            TextView politica = FindViewById<TextView>(Resource.Id.txtPolitica);
            // Without a link movement method, links inside the text would show but not respond to
            // taps.
            politica.MovementMethod = LinkMovementMethod.Instance;

            TextView termos = FindViewById<TextView>(Resource.Id.txtTermos);
            termos.MovementMethod = LinkMovementMethod.Instance;
        }
    }
}

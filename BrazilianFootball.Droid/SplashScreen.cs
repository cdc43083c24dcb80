/*
 * Serves as the launcher activity, a portrait splash screen that Android keeps out of the back
 * stack (NoHistory). It registers Setup with MvvmCross as soon as it is constructed.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Core;
using MvvmCross.Platforms.Android.Views;
using static Android.Views.View;

namespace BrazilianFootball.Droid
{
	[Android.Runtime.PreserveAttribute(AllMembers = true)]
	[Activity(
        Label = "Brasileirão"
        , MainLauncher = true
        , Icon = "@drawable/ic_launcher"
        , Theme = "@style/AppTheme.Splash"
        , NoHistory = true
        , ScreenOrientation = ScreenOrientation.Portrait)]

	public class SplashScreen : MvxSplashScreenActivity
	{
        public SplashScreen() : base()
        {
            // Registering in the constructor means the setup type is known before any lifecycle
            // method of this activity runs.
            MvxSetup.RegisterSetupType<Setup>(this.GetType().Assembly);
        }
	}
}

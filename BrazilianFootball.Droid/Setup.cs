/*
 * Connects the Android project to MvvmCross, supplying the shared core App when the framework asks
 * for it.
 */
using Android.Content;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android;
using MvvmCross.Base;
using BrazilianFootball.Core;

namespace BrazilianFootball.Droid
{
    [Android.Runtime.PreserveAttribute(AllMembers = true)]
    public class Setup : MvxAndroidSetup<App>
    {
        /// <summary>
        /// Builds the core App with its parameterless constructor.
        /// </summary>
        protected override MvvmCross.ViewModels.IMvxApplication CreateApp()
        {
            return new App();
        }
    }
    
}

/*
 * Builds Google Mobile Ads objects in two steps. The Construct methods create an interstitial or a
 * banner bound to a context and an ad unit id. The CustomBuild extensions then start loading with
 * a default request and return the same instance, so a call can chain both steps.
 */
using Android.Content;
using Android.Gms.Ads;

namespace BrazilianFootball.Droid.Ad
{
    public static class AdWrapper
    {
        public static InterstitialAd ConstructFullPageAdd(Context con, string UnitID)
        {
            InterstitialAd ad = new InterstitialAd(con);
            ad.AdUnitId = UnitID;

            return ad;
        }

        public static AdView ConstructStandardBanner(Context con, AdSize adsize, string UnitID)
        {
            AdView adView = new AdView(con);
            adView.AdSize = adsize;
            adView.AdUnitId = UnitID;

            return adView;
        }

        public static InterstitialAd CustomBuild(this InterstitialAd ad)
        {
            AdRequest.Builder adRequest = new AdRequest.Builder();            
            ad.LoadAd(adRequest.Build());

            return ad;
        }

        public static AdView CustomBuild(this AdView ad)
        {
            AdRequest.Builder adRequest = new AdRequest.Builder();
            ad.LoadAd(adRequest.Build());

            return ad;
        }
    }
}

using System;
using Android.Gms.Ads;

namespace BrazilianFootball.Droid.Ad
{
    /// <summary>
    /// Ad listener that raises AdLoaded once its ad has finished loading.
    /// </summary>
    public class adlistener : AdListener
    {
        public event Action AdLoaded;

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            AdLoaded?.Invoke();
        }
    }
}

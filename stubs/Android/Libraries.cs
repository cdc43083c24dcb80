// Stand-ins for the libraries and services the app calls that are not available here: AdMob (ads
// never finish loading on this device), Firebase Analytics (events recorded), Firebase instance id
// (the device's own token), App Center, FFImageLoading, the notification hub (registrations
// recorded), Plugin.Share (shares recorded), Plugin.CurrentActivity and Plugin.InAppBilling
// (connects, answers every purchase as unpaid; only a test may add a purchase).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using Plugin.InAppBilling;
using Plugin.Share.Abstractions;
using Stubs;

namespace Android.Gms.Ads
{
    public class AdRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize : Java.Lang.Object
    {
    }

    public class AdListener : Java.Lang.Object
    {
        public virtual void OnAdLoaded() { }
    }

    /// <summary>A banner: it records that an ad was requested; none ever arrives.</summary>
    public class AdView : View
    {
        internal bool Requested;

        public AdView(Context context) : base(context) { }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request) => Requested = true;
    }

    public class InterstitialAd : Java.Lang.Object
    {
        public InterstitialAd(Context context)
        {
        }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }

        /// <summary>Never true: no ad finishes loading on this device.</summary>
        public bool IsLoaded => false;

        public event EventHandler RewardedVideoAdClosed;
        public event EventHandler<Android.Gms.Ads.Reward.RewardedVideoAdFailedToLoadEventArgs> RewardedVideoAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
        }
    }
}

namespace Android.Gms.Ads.Reward
{
    public class RewardedVideoAdFailedToLoadEventArgs : EventArgs
    {
    }
}

namespace Firebase.Analytics
{
    /// <summary>Logged events are recorded; the device prints them only when asked.</summary>
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        private static readonly FirebaseAnalytics Instance = new FirebaseAnalytics();

        public static FirebaseAnalytics GetInstance(Context context) => Instance;

        public void LogEvent(string name, Bundle parameters)
            => Host.RecordAnalytics(name + " " + string.Join(" ", parameters?.Values.Select(p => p.Key + "=" + p.Value) ?? new string[0]));

        public static class Param
        {
            public const string ItemId = "item_id";
            public const string ItemName = "item_name";
        }

        public static class Event
        {
            public const string SelectContent = "select_content";
        }
    }
}

namespace Firebase.Iid
{
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>This device's own push token.</summary>
        public string Token => "device-push-token-0001";
    }
}

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7,
        None = 99
    }

    public static class AppCenter
    {
        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;

        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public void Initialize()
        {
        }

        public TaskParameter LoadUrl(string url) => new TaskParameter(url);
    }

    public class TaskParameter
    {
        private readonly string url;

        internal TaskParameter(string url)
        {
            this.url = url;
        }

        public TaskParameter Retry(int retryCount, int millisecondDelay) => this;

        /// <summary>The view shows the picture at the address (recorded on the view).</summary>
        public void Into(ImageViewAsync imageView) => imageView.Url = url;
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }
    }
}

namespace WindowsAzure.Messaging
{
    public class Registration : Java.Lang.Object
    {
        internal Registration(string pnsHandle, string[] tags)
        {
            PNSHandle = pnsHandle;
            Tags = tags;
        }

        public string PNSHandle { get; }
        public IList<string> Tags { get; }
    }

    public class NotificationHub : Java.Lang.Object
    {
        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
        }

        public Registration Register(string pnsHandle, params string[] tags)
        {
            Host.Record("push registered: " + string.Join(", ", tags));
            return new Registration(pnsHandle, tags);
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new DeviceShare();

        private class DeviceShare : IShare
        {
            public Task<bool> Share(ShareMessage message)
            {
                Host.Record("share: " + message.Title + " | " + message.Text);
                return Task.FromResult(true);
            }
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new Holder();

        private class Holder : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }
    }
}

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(bool enablePendingPurchases = false);
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);
    }

    /// <summary>The store of this device: nothing is ever paid, so every purchase answers null;
    /// the purchases made are only those a test adds with TestAddPurchase.</summary>
    public static class CrossInAppBilling
    {
        private static readonly List<string> purchased = new List<string>();

        public static IInAppBilling Current { get; } = new DeviceBilling();

        /// <summary>For tests only: the store reports this product as bought from now on.</summary>
        public static void TestAddPurchase(string productId)
        {
            lock (purchased) purchased.Add(productId);
        }

        /// <summary>For tests only: forgets the purchases added by TestAddPurchase.</summary>
        public static void TestClearPurchases()
        {
            lock (purchased) purchased.Clear();
        }

        private class DeviceBilling : IInAppBilling
        {
            public Task<bool> ConnectAsync(bool enablePendingPurchases = false) => Task.FromResult(true);

            public Task DisconnectAsync() => Task.CompletedTask;

            public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
            {
                lock (purchased)
                    return Task.FromResult<IEnumerable<InAppBillingPurchase>>(itemType == ItemType.InAppPurchase
                        ? purchased.Select(p => new InAppBillingPurchase { ProductId = p }).ToList()
                        : new List<InAppBillingPurchase>());
            }

            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
            {
                Host.Record("billing purchase " + productId + " " + itemType);
                return Task.FromResult<InAppBillingPurchase>(null);
            }
        }
    }
}

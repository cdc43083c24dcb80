using System;
using Android.Content;
using BrazilianFootball.Core;
using Firebase.Iid;
using WindowsAzure.Messaging;

namespace BrazilianFootball.Droid
{
    /// <summary>
    /// Registers this device with the notification hub under the tags built from the saved
    /// settings. Without a readable settings file there are no tags and nothing is registered.
    /// </summary>
    public class MyFirebaseIIDService
    {
        public async void RegisterPushNotification(Context context)
        {
            try
            {
                var tags = await new UtilDroid().GetTagsSetting();
                if (tags != null)
                {
                    var hub = new NotificationHub(MyConstants.NotificationHubName, MyConstants.ListenConnectionString, context);
                    hub.Register(FirebaseInstanceId.Instance.Token, tags.ToArray());
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

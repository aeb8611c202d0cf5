/*
 * Receives Firebase Cloud Messaging callbacks on Android and turns them into system notifications.
 * OnMessageReceived acts only on messages carrying a notification payload, passing its title and
 * body to ShowNotification, which makes sure a channel exists and posts the notification.
 * OnNewToken stores each new registration token in Preferences under "firebaseToken" and passes it
 * to NotificationMsg.InsertFirebaseToken.
 */
using Android.App;
using Android.Content;
using Firebase.Messaging;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using Java.Util;
using Microsoft.Maui.Storage;
using AndroidX.Core.App;
using AndroidX.AppCompat.App;
using Android.OS;
using Java.Lang;
using SkiaSharp;
using Microsoft.Maui.ApplicationModel;




namespace TELRANOR.App.Platforms.Android
{
    /// <summary>
    /// The Service attribute with Exported and the MESSAGING_EVENT intent filter register the class
    /// in the Android manifest, so Firebase can deliver its events here.
    /// </summary>
    [Service(Name = "com.belnelix.genius.GDFirebaseMessagingService", Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class GDFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            // Check if message contains a notification payload
            if (message.GetNotification() != null)
            {
                ShowNotification(this, message.GetNotification().Title, message.GetNotification().Body);
            }
        }
        public void ShowNotification(Context context, string title, string messageBody)
        {
            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            string channelId = "default_channel_id";
            string channelName = "Default Channel";

            // Channels exist only from API 26. Creating one whose id already exists leaves it
            // unchanged, so repeating this for every message does not duplicate it.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var notificationChannel = new NotificationChannel(channelId, channelName, NotificationImportance.Default)
                {
                    Description = "General notifications"
                };

                notificationManager.CreateNotificationChannel(notificationChannel);
            }

            // On API 26 and later the channel's Default importance decides how the notification is
            // shown; PriorityHigh applies only on older versions.
            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(context, channelId)
                .SetContentTitle(title)
                .SetContentText(messageBody)
                .SetSmallIcon(Resource.Drawable.growing_gears)
                .SetAutoCancel(true)
                .SetPriority(NotificationCompat.PriorityHigh);

            // Use a random number for unique notification ID
            notificationManager.Notify(new System.Random().Next(), notificationBuilder.Build());
        }

        // Called when a new token for the default Firebase project is generated or refreshed.
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);

            // Save the token to Preferences
            Preferences.Set("firebaseToken", token);

            NotificationMsg notifyMsg = new NotificationMsg();
            notifyMsg.InsertFirebaseToken(token);
        }

       
    }
}

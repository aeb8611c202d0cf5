/*
 * Broadcast receiver that turns an incoming intent into a local notification. It reads the "title"
 * and "message" string extras and shows them through the shared NotificationManagerService
 * instance, creating one when none exists. Intents without extras are ignored, and any exception
 * is swallowed.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using TELRANOR.App.Interfaces;

namespace TELRANOR.App.Platforms.Android.LocalNotification
{
    [BroadcastReceiver(Enabled = true, Label = "Local Notifications Broadcast Receiver")]
    public class AlarmHandler : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent?.Extras != null)
                {
                    string title = intent.GetStringExtra("title");
                    string message = intent.GetStringExtra("message");
                    var notificationManager = NotificationManagerService.Instance ?? new NotificationManagerService();
                    notificationManager.Show(title, message);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}

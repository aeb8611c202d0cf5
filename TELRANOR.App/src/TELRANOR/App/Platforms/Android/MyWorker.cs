/*
 * WorkManager worker that fetches the signed-in member's notifications and posts each one as an
 * Android notification. DoWork runs on a background thread, starts the async GetNotifications and
 * blocks on fetchDone until that method's finally block sets it. The member id comes from
 * SecureStorage, and the fetched list is kept in lstNotification.
 */
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Work;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using Java.Util;
using Microsoft.Maui.Storage;
using static Android.Provider.MediaStore.Images;

namespace TELRANOR.App.Platforms.Android
{
    public class MyWorker : Worker
    {
        List<Core.Model.NotificationMsg> lstNotification = new List<Core.Model.NotificationMsg>();
        /// <summary>
        /// Starts unset, and only the finally block in GetNotifications sets it. Every path through
        /// that method, including exceptions, therefore releases DoWork.
        /// </summary>
        private readonly System.Threading.ManualResetEventSlim fetchDone = new System.Threading.ManualResetEventSlim(false);
        public MyWorker(Context context, WorkerParameters workerParams) : base(context, workerParams)
        {
        }

        public override Result DoWork()
        {
            // DoWork waits until GetNotifications has finished before returning success.
            // Nothing that happens there changes the result.
            GetNotifications();
            fetchDone.Wait();
            return Result.InvokeSuccess();
        }

        /// <summary>
        /// DoWork is synchronous and cannot await this async void method, so fetchDone is its only
        /// completion signal.
        /// </summary>
        private async void GetNotifications()
        {
            try
            {
                Core.Model.NotificationMsg notification = new Core.Model.NotificationMsg();

                // A missing key gives null, which Convert.ToInt64 turns into 0, so no fetch is
                // made. A non-numeric value throws and is swallowed below.
                var memberId =  Convert.ToInt64(await SecureStorage.Default.GetAsync("memberId"));
                if (memberId > 0)
                {
                    lstNotification = await notification.GetMemberNotification(memberId);
                    if (lstNotification.Count > 0)
                    {
                        foreach (var item in lstNotification)
                        {
                            ShowNotification(item.Title, item.Description);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                fetchDone.Set();
            }
        }
        private void ShowNotification(string title, string message)
        {
            try
            {
                NotificationManager notificationManager = (NotificationManager)global::Android.App.Application.Context.GetSystemService(Context.NotificationService);

                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    string channelName = "RalneBex";
                    string channelDescription = "Channel for displaying notifications";
                    // Creating the channel again on each call leaves an existing channel with this
                    // id unchanged.
                    NotificationChannel channel = new NotificationChannel("GD_channel_id", channelName, NotificationImportance.Default) { Description = channelDescription };
                    notificationManager.CreateNotificationChannel(channel);
                }

                Notification notification = new NotificationCompat.Builder(global::Android.App.Application.Context, "GD_channel_id")
                     .SetSmallIcon(Resource.Drawable.growing_gears)
                    .SetContentTitle(title)
                    .SetContentText(message)
                    .SetPriority(NotificationCompat.PriorityDefault)
                    .SetAutoCancel(true)
                    .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
                    .Build();

                // Ids are drawn from 0 to 999. Android replaces a notification already on screen
                // when the same id is posted again.
                notificationManager.Notify(new System.Random().Next(0, 1000), notification);
            }
            catch (Exception ex)
            {
            }
        }
    }
}

/*
 * Android implementation of IFirebaseAnalyticsService that forwards named events to Firebase
 * Analytics. The constructor fetches the analytics instance for the given context once. LogEvent
 * copies each string parameter into an Android Bundle and logs it under the event name.
 */
using Android.Content;
using Android.OS;
using Firebase.Analytics;
using TELRANOR.App.Interfaces;


namespace TELRANOR.App.Platforms.Android
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        private FirebaseAnalytics firebaseAnalytics;

        public FirebaseAnalyticsService(Context context)
        {
            firebaseAnalytics = FirebaseAnalytics.GetInstance(context);
        }

        public void LogEvent(string eventName, IDictionary<string, string> parameters)
        {
            Bundle bundle = new Bundle();
            foreach (var param in parameters)
            {
                bundle.PutString(param.Key, param.Value);
            }
            firebaseAnalytics.LogEvent(eventName, bundle);
        }
    }
}

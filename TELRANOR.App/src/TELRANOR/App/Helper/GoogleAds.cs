using Plugin.MauiMTAdmob;
using System;

namespace TELRANOR.App.Helper
{
    public class GoogleAds
    {
        // Add AdMod Interstitial ads :
        public static void InitializeInterstitialAdmob()
        {
            string interstitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
            // The load starts before the handlers are attached. Every call adds another set of
            // handlers, so calling this twice makes each log line print twice.
            CrossMauiMTAdmob.Current.LoadInterstitial(interstitialId);
            // event fires when Ad is loaded :
            CrossMauiMTAdmob.Current.OnInterstitialLoaded += (sender, args) =>
            {
                System.Console.WriteLine("Interstitial Ad Loaded.");
            };

            // event fires when Ad fails to load :
            CrossMauiMTAdmob.Current.OnInterstitialFailedToLoad += (sender, args) =>
            {
            };

            // event fires when Ad is opened :
            CrossMauiMTAdmob.Current.OnInterstitialOpened += (sender, args) =>
            {
                System.Console.WriteLine("Interstitial Ad Opened.");
            };

            // event fires when Ad is closed :
            CrossMauiMTAdmob.Current.OnInterstitialClosed += (sender, args) =>
            {
                System.Console.WriteLine("Interstitial Ad Closed.");
            };

          
        }
    }
}

// Stands in for Plugin.MauiMTAdmob's CrossMauiMTAdmob (package not served here): the ad service with only
// the interstitial members the app calls. No ad is ever loaded here: IsInterstitialLoaded is always false,
// ShowInterstitial shows nothing, and none of the events is ever raised.
namespace Plugin.MauiMTAdmob;

public static class CrossMauiMTAdmob
{
    public static MauiMTAdmobImplementation Current { get; } = new MauiMTAdmobImplementation();
}

public class MauiMTAdmobImplementation
{
#pragma warning disable CS0067 // never raised: no ad is loaded, opened or closed here
    public event EventHandler OnInterstitialLoaded;
    public event EventHandler OnInterstitialFailedToLoad;
    public event EventHandler OnInterstitialOpened;
    public event EventHandler OnInterstitialClosed;
#pragma warning restore CS0067

    public void LoadInterstitial(string adUnitId)
    {
    }

    public bool IsInterstitialLoaded() => false;

    public void ShowInterstitial()
    {
    }
}

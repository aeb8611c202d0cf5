/*
 * Maps the cross-platform AdViewControl onto an Android AdView banner. The native view gets a
 * fixed banner size and ad unit id and starts loading an ad as soon as it is created. When the
 * handler disconnects, the AdView is destroyed before the base cleanup runs.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Gms.Ads;
using TELRANOR.App.Views.AdViews;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Android.Gms.Ads.Formats;

namespace TELRANOR.App.Platforms.Android.Handlers
{
    public class AdViewHandler : ViewHandler<AdViewControl, AdView>
    {
        /// <summary>
        /// Built on ViewMapper, so the control's standard view properties still map to the AdView.
        /// </summary>
        public static PropertyMapper<AdViewControl, AdViewHandler> Mapper = new PropertyMapper<AdViewControl, AdViewHandler>(ViewMapper);

        public AdViewHandler() : base(Mapper, null)
        {

        }

        protected override AdView CreatePlatformView()
        {
            AdView adView = new AdView(Context)
            {
                AdSize = AdSize.Banner,
                AdUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID"
            };

            var adRequest = new AdRequest.Builder().Build();
            adView.LoadAd(adRequest);

            return adView;
        }
        protected override void DisconnectHandler(AdView platformView)
        {
            platformView.Destroy();
            base.DisconnectHandler(platformView);
        }
    }
}

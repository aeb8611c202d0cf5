using TELRANOR.Core.Helper;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;

namespace TELRANOR.App.Views;

public partial class YoutubePlayer : ContentPage
{
    /// <summary>
    /// Video id or link passed to the YouTube client for both lookups.
    /// </summary>
    string contentLink = "";
    public YoutubePlayer(string contentLink)
    {
        InitializeComponent();
        this.contentLink = contentLink;

        //Get Video Content
        GetVideoContent();
    }

    /// <summary>
    /// Async void runs unawaited from the constructor, so any network or parse exception is caught
    /// here. The indicator stays visible until MediaOpened; if no muxed stream exists, Source
    /// is never set and it keeps spinning.
    /// </summary>
    private async void GetVideoContent()
    {
        try
        {
        vpActivityIndicator.IsVisible = true;

        //Instance of YouTube Client
        var youtube = new YoutubeClient();
        //GetAsync Video
        var video = await youtube.Videos.GetAsync(contentLink);

        //GetAsync with Manifest
        var streamManifest = await youtube.Videos.Streams.GetManifestAsync(contentLink);

        //Assign highest video quality to a variable
        var streamInfo = streamManifest.GetMuxedStreams().GetWithHighestVideoQuality();

        //Chexk Stream Info
        if (streamInfo != null)
        {
            //GetAsync StreamInfo
            await youtube.Videos.Streams.GetAsync(streamInfo);
            // Only muxed streams carry audio and video together, which a single MediaElement
            // source needs.
            vpYoutube.Source = streamInfo.Url;   //Assign Url to Source
        }
        }
        catch (Exception)
        {
            vpActivityIndicator.IsVisible = false;  //Hide ActivityIndicator
        }
    }

    private void MediaElement_MediaOpened(object sender, EventArgs e)
    {
        vpActivityIndicator.IsVisible = false;  //Hide ActivityIndicator
    }

    //Close Button Clicked
    private async void btnClose_Clicked(object sender, EventArgs e)
    {
        //Stop media Player
        vpYoutube.Stop();

        //Pop Page (ActivityLevelPage, itself modal, opens the player modally)
        if (Navigation.ModalStack.Contains(this)) await Navigation.PopModalAsync(); else await Navigation.PopAsync();
    }
}

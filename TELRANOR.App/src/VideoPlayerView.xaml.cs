/*
 * Plays a video from a URL passed to the constructor: the URL is stored, given to the media
 * element each time the page appears, with any failure logged, and playback stops when the page
 * disappears.
 */
using TELRANOR.Core.Helper;

namespace TELRANOR.App.Views;

public partial class VideoPlayerView : ContentPage
{
    string videoPath = "";
    public VideoPlayerView(string url)
    {
        InitializeComponent();
        // Kept until OnAppearing, which assigns it as the player's source.
        videoPath = url;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            //Assign Url to MediaElement
            videoPlayer.Source = videoPath;
        }
        catch (Exception ex)
        {
            //Log Exception
            ExceptionLog.SaveErrorLog(ex, App.Member, "VideoPlayerView.OnAppearing");
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        if (videoPlayer != null)
        {
            videoPlayer.Stop();
        }
    }
}

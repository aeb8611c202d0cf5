/*
 * Shows the selected student's activity videos: each time the page appears it fetches them with
 * the member's security key and student id, the upload button opens the submit page, and each
 * row's button opens its link.
 */
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class MyActivityVideo : ContentPage
{
	public MyActivityVideo()
	{
		InitializeComponent();
	}

    private async void btnUploadVideos_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new SubmitActivityVideo());
    }
    /// <summary>
    /// Reloading on every appearance refreshes the list after returning from the submit page.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            VGHCActivityVideo objVGHCActivityVideo = new VGHCActivityVideo();
            List<VGHCActivityVideo> listVGHCActivityVideo = new List<VGHCActivityVideo>();
            listVGHCActivityVideo = await objVGHCActivityVideo.GetActivityVideoByStudentId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
            cvAllActivityVideo.ItemsSource = listVGHCActivityVideo;
        }
        catch (Exception ex)
        {

            // On failure the error is logged and the list keeps its previous items.
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "MyActivityVideo.OnAppearing");
        }
    }

    private async void btnViewVideoLink_Clicked(object sender, EventArgs e)
    {
        // CommandParameter carries the row's bound video item.
        await Browser.OpenAsync((((Button)sender).CommandParameter as TELRANOR.Core.Model.VidnyanGanga.VGHCActivityVideo).VideoLink, BrowserLaunchMode.SystemPreferred);
    }
}

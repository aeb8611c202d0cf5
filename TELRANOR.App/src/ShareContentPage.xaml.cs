/*
 * Shows shareable content for a student task, lets the user share its text or image, and then
 * marks the task done. OnAppearing reads the first comma-separated value of the task's Parameter
 * as an id, loads the content list and shows the first entry. If that entry has an image path, it
 * downloads the image to the cache so btnShareImage_Clicked can share the local file.
 * btnComplete_Clicked updates the task status and closes the modal page.
 */
#region

#endregion

using TELRANOR.Core.Model.Task;

namespace TELRANOR.App.Views;

public partial class ShareContentPage : ContentPage
{
    #region Declaration

    private StudentTask selectedTask = new();
    private List<ShareContent> lstShareContent = new();
    ShareContent shareContent = new();
    /// <summary>
    /// Local copy of the downloaded image; it stays empty when there is no image, and then image
    /// sharing does nothing.
    /// </summary>
    string filePath = "";
    
    #endregion

    #region Events

    public ShareContentPage(StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // For a Parameter of "42,7" only 42 is used, converted to a long id.
            var parameterList = selectedTask.Parameter.Split(",");
            lstShareContent =  await shareContent.GetShareContent(App.Member.SecurityKey, Convert.ToInt64(parameterList[0]));
            lblMessage.Text = lstShareContent[0].Content;
            if (lstShareContent[0].ImagePath != "")
            {
               // The image is saved locally for sharing and also shown from its remote URL, which
               // is Setting.promotionURI plus the relative path.
               await DownloadImageAsync(Setting.promotionURI + lstShareContent[0].ImagePath);
               imgImage.Source = Setting.promotionURI + lstShareContent[0].ImagePath;
            }
            else
            {
                // Without an image there is no file to share, so the button is hidden.
                btnShareImage.IsVisible = false;
            }
   
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ShareContentPage.OnAppearing");
        }
    }

    #endregion

    #region Control Events

    private async void btnComplete_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The status is updated before the page closes; if the update throws, the page stays
            // open.
            await new StudentTask().UpdateTaskStatus( selectedTask);
            await Navigation.PopModalAsync();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ShareContentPage.btnComplete_Clicked");
        }
        
    }

    #endregion

    #region Methods

    private  async Task<string> DownloadImageAsync(string imageUrl)
    {
        try
        {
            using HttpClient httpClient = new HttpClient();
            var imageBytes = await httpClient.GetByteArrayAsync(imageUrl);
            // With a fixed file name, each download replaces the previously cached image.
            filePath = Path.Combine(FileSystem.CacheDirectory, "shared_image.jpg");
            await File.WriteAllBytesAsync(filePath, imageBytes);
            return filePath;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ShareContentPage.DownloadImageAsync");
            return "";
        }
    }

    #endregion

    private async void btnShareText_Clicked(object sender, EventArgs e)
    {
        // Nothing is shared before the content has loaded.
        if (lstShareContent.Count == 0) return;
        var share = Share.Default;
        var request = new ShareTextRequest();
        request.Title = "RalneBex";
        request.Text = lstShareContent[0].Content;
        await share.RequestAsync(request);
    }


    private async void btnShareImage_Clicked(object sender, EventArgs e)
    {
        // request.File is the image that will be shared
        // retrieves the image from local storage
        if (string.IsNullOrEmpty(filePath)) return;
        var share = Share.Default;
        var request = new ShareFileRequest();
        request.Title = "RalneBex";
        request.File =  new ShareFile(filePath);
        await share.RequestAsync(request);
    }
}

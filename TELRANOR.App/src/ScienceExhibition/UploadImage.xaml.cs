/*
 * Lets a user pick a photo and upload it as a science project's cover image. The constructor
 * stores the project. OnAppearing shows the existing cover or a placeholder, and turns uploading
 * off while the project has no positive ProjectId. Tapping the cover copies the picked photo into
 * the cache directory and records that path in photoImagePath. The upload button then reads that
 * file's bytes and passes them to UploadImageFunction, which sends them to the server and saves
 * the file name on the project. Each handler logs its exceptions rather than showing them.
 */
using TELRANOR.Core.Model.ScienceExhibition;

namespace TELRANOR.App.Views.ScienceExhibition;

public partial class UploadImage : ContentPage
{
    private byte[]? bytefileData;
    private ScienceProject selectedProject=new ScienceProject();
    /// <summary>
    /// Holds the path of the cached copy of the picked photo. It is empty until a photo is picked
    /// and null after a cancelled pick, and the upload button checks for both.
    /// </summary>
    string photoImagePath = "";
    public UploadImage(ScienceProject selectedProject)
	{
		InitializeComponent();
		this.selectedProject = selectedProject;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		try
		{
            // Only a project with a positive id can take a cover; any other project shows the
            // message label and keeps the button disabled.
            if (selectedProject.ProjectId > 0)
            {
                lblMessage.IsVisible = false;
                btnUploadImage.IsEnabled = true;
				if(selectedProject.CoverImage!="")
				{
					// CoverImage holds only a file name, so the media base path from settings is
					// put in front of it to form the image source.
					imgCover.Source = Core.Model.Setting.scienceExhibitionMedia + selectedProject.CoverImage;
					btnUploadImage.Text = "Update Cover Image";
				}
				else
				{
					imgCover.Source = "image_gallery.svg";
                }
            }
            else
            {
                lblMessage.IsVisible = true;
                btnUploadImage.IsEnabled = false;
            }
        }
		catch(Exception ex)
		{
			TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "UploadImage.OnAppearing");
		}
	}
    private async void UploadImageFunction(byte[] imageData)
    {
        if (selectedProject.ProjectId == 0)
        {
            await DisplayAlert(App.AppName, "Please fill project info first.", "Ok"); return;
        }
        try
        {
            if (imageData != null)
            {
                await DisplayAlert(App.AppName, "It's take time to upload image. Do not close app till further message.", "Ok");
                // The button is relabelled and disabled for the upload; the failure branch
                // restores both so the user can retry.
                btnUploadImage.Text = "Please wait..";
                btnUploadImage.IsEnabled = false;
                TELRANOR.Core.Model.Video video = new TELRANOR.Core.Model.Video();
                video.FileData = imageData;
                // The name is built from the project number plus a c suffix; for example,
                // ProjectNo 42 gives 42c.jpg, so every upload for one project uses the same name.
                video.FileName = selectedProject.ProjectNo.ToString() + "c.jpg";
                if (await video.UploadFile(video, "image", "GMRT") == "OK")
                {
                    // The name is recorded against the project only after the file upload returns
                    // OK, and the call is authorised with the member's security key.
                    bool b = await selectedProject.UpdateCoverImageName(App.Member.SecurityKey, selectedProject.ProjectId, video.FileName);
                    if (b)
                    {
                        await DisplayAlert(App.AppName, "Image uploaded successfully.", "Ok");
                        btnUploadImage.Text = "Upload Cover Image";
                    }
                }
                else
                {
                    await DisplayAlert(App.AppName, "Image not uploaded successfully. Please try after some time. If this issue not resolved please contact 5550100123."
                        , "Ok");
                    btnUploadImage.Text = "Upload Cover Image";
                    btnUploadImage.IsEnabled = true;
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please select cover image.", "Ok");
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "UploadImage.UploadImageFunction");
        }
    }

    private async void imgCover_Clicked(object sender, EventArgs e)
	{
		try
		{
			var result = await MediaPicker.PickPhotoAsync();
			await LoadPhotoAsync(result);

        }
        catch (FeatureNotSupportedException fnsEx)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(fnsEx, App.Member, "UploadImage.imgCover_Clicked");
        }

        catch (PermissionException pEx)
        {
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "UploadImage.imgCover_Clicked");
        }
    }
    async Task LoadPhotoAsync(FileResult photo)
    {
        try
        {
            // canceled
            if (photo == null)
            {
                // Cancelling the picker clears any earlier selection, so the upload button will
                // ask for an image again.
                photoImagePath = null;
                return;
            }
            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

            // The picked file is copied into the app cache so the upload button can later read it
            // by path.
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);

            imgCover.Source = ImageSource.FromFile(newFile);
            photoImagePath = newFile;
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "UploadImage.LoadPhotoAsync");
        }
    }
    private async void btnUploadImage_Clicked(object sender, EventArgs e)
	{
		try
		{
			if(string.IsNullOrEmpty(photoImagePath))
			{
                await DisplayAlert(App.AppName, "Please select image.", "Ok"); return;
            }
            // This call is not awaited because UploadImageFunction is async void, so exceptions
            // raised after its first await reach its own catch rather than this one.
            UploadImageFunction(File.ReadAllBytes(photoImagePath));
        }
		catch(Exception ex)
		{
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "UploadImage.btnUploadImage_Clicked");
        }
	}
}

/*
 * Lets the user file an issue report with an optional photo. imgIssue_Clicked picks an image,
 * LoadPhotoAsync copies it into the app cache and previews it, and btnSubmit_Clicked checks the
 * title and description, builds a Feedback and saves it. photoImagePath is the only state shared
 * between picking and submitting, and the photo bytes are read from it only at submit time.
 */
#region

using TELRANOR.Core.Helper;

#endregion

namespace TELRANOR.App.Views;

public partial class ReportIssue : ContentPage
{
    #region Declaration

    /// <summary>
    /// Cache path of the picked photo; empty or null means no photo is attached on submit.
    /// </summary>
    private string photoImagePath = "";

    #endregion

    #region Events

    public ReportIssue()
    {
        InitializeComponent();
    }

    private async Task LoadPhotoAsync(FileResult photo)
    {
        // A cancelled pick yields null, which clears any earlier photo so it is not sent.
        if (photo == null)
        {
            photoImagePath = null;
            return;
        }

        // save the file into local storage
        var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

        using (var stream = await photo.OpenReadAsync())
        using (var newStream = File.OpenWrite(newFile))
        {
            await stream.CopyToAsync(newStream);
        }

        imgIssue.Source = ImageSource.FromFile(newFile);
        photoImagePath = newFile;
    }

    #endregion

    #region Control Events

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtFeedbackTitle.Text))
        {
            await DisplayAlert(App.AppName, "Please enter issue title.", "Ok");
            return;
        }

        if (string.IsNullOrEmpty(txtFeedbackDescription.Text))
        {
            await DisplayAlert(App.AppName, "Please enter issue details", "Ok");
            return;
        }

        try
        {
            var feedback = new Feedback();
            {
                feedback.SecurityKey = App.Member?.SecurityKey;
                if (!string.IsNullOrEmpty(photoImagePath))
                {
                    // The upload name comes from the current Unix time in milliseconds, e.g.
                    // 1700000000000 gives f_1700000000000.jpg, whatever the local file name is.
                    feedback.ImageName = $"f_{DateTimeOffset.Now.ToUnixTimeMilliseconds()}.jpg";
                    feedback.ImageFileData = File.ReadAllBytes(photoImagePath);
                }
                feedback.Title = txtFeedbackTitle.Text;
                feedback.Description = txtFeedbackDescription.Text;
                // Student is attached even without a signed-in member, leaving StudentId at its
                // default.
                feedback.Student = new Student();
                if (App.Member != null)
                {
                  feedback.Student.StudentId = App.Member.SelectedStudent.StudentId;
                }
                feedback.Status = new Status();
                // New feedback starts with status 1 and type 1; SuggestionPage sends type 2
                // through the same Save.
                feedback.Status.StatusId = 1;
                feedback.FeedbackTypeId = 1;
            }

            if (await feedback.Save(feedback))
            {
                await DisplayAlert(App.AppName, "Issue saved successfully. We will resolved this as soon as possible.",
                    "Ok");
                // The page closes only after a successful save; on failure the user stays and can
                // retry.
                await Navigation.PopAsync();
            }
            else
            {
                await DisplayAlert(App.AppName, "Issue not saved successfully.", "Ok");
            }
        }
        catch (Exception exp)
        {
            ExceptionLog.SaveErrorLog(exp.Message.ToString());
        }
    }

    private async void imgIssue_Clicked(object sender, EventArgs e)
    {
        try
        {
            // A permission denial shows an alert; unsupported devices and other errors leave the
            // current photo unchanged.
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo);
        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }

    #endregion
}

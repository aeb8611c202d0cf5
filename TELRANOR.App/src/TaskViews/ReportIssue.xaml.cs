/*
 * Lets the user send an issue report with a title, a description and an optional photo. Picking an
 * image copies it into the app cache and records the copy's path in photoImagePath, which the
 * submit handler reads to attach the file's bytes under a generated name. After a successful save,
 * the form and that path are reset for the next report. Empty fields stop submission with an
 * alert, and exceptions are logged rather than shown, except a denied permission while picking.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using System;
using System.IO;
using System.Threading.Tasks;

namespace TELRANOR.App.Views.TaskViews;

public partial class ReportIssue : ContentPage
{
    /// <summary>
    /// Path of the cached copy of the chosen photo; empty or null means there is no photo to
    /// attach.
    /// </summary>
    string photoImagePath = "";
    public ReportIssue()
    {
        InitializeComponent();
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        // Both checks sit outside the try, so a missing field only shows an alert and nothing is
        // sent.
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
            Feedback feedback = new Feedback();
            feedback.SecurityKey = App.Member.SecurityKey;
            feedback.Title = txtFeedbackTitle.Text;
            feedback.Description = txtFeedbackDescription.Text;
            feedback.Student = new Student();
            if (App.Member != null)
            {
                feedback.Student.StudentId = App.Member.SelectedStudent.StudentId;
            }
            // Every report sent from this page gets status id 1 and feedback type id 1.
            feedback.Status = new Status();
            feedback.Status.StatusId = 1;
            feedback.FeedbackTypeId = 1;
            if (!string.IsNullOrEmpty(photoImagePath))
            {
                // Built from the current tick count, so ticks 123 give "s_123.jpg"; the extension
                // is .jpg whatever the picked file's format.
                feedback.ImageName = "s_" + DateTime.Now.Ticks.ToString() + ".jpg";
                // The whole cached file is read into memory so its bytes travel with the feedback
                // object.
                feedback.ImageFileData = File.ReadAllBytes(photoImagePath);
            }
            else
            {
                feedback.ImageName = "";
            }
            var result = await feedback.Save(feedback);
            // On success the fields, preview and stored path are cleared; on failure the form
            // keeps its contents for another try.
            if (result)
            {
                txtFeedbackTitle.Text = "";
                txtFeedbackDescription.Text = "";
                btnPhoto.Source = "image_gallery.svg";
                photoImagePath = "";
                await DisplayAlert(App.AppName, "Suggestion saved successfully. We will resolved this as soon as possible.", "Ok");
            }
            else
            {
                await DisplayAlert(App.AppName, "Suggestion not saved successfully.", "Ok");
            }
        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "ReportIssue.btnSubmit_Clicked");
        }
    }


    async Task LoadPhotoAsync(FileResult photo)
    {
        try
        {
            // canceled
            if (photo == null)
            {
                // A cancelled pick also drops any photo chosen earlier.
                photoImagePath = null;
                return;
            }
            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);

            // The image button doubles as the preview of the picked photo.
            btnPhoto.Source = ImageSource.FromFile(newFile);
            photoImagePath = newFile;
        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "ReportIssue.LoadPhotoAsync");
        }
    }
    private async void btnImage_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Returns null when the user cancels, which LoadPhotoAsync handles.
            var photo = await MediaPicker.PickPhotoAsync();

            await LoadPhotoAsync(photo);
        }
        catch (FeatureNotSupportedException fnsEx)
        {

            ExceptionLog.SaveErrorLog(fnsEx, App.Member, "ReportIssue.btnImage_Clicked");
        }
        catch (PermissionException)
        {

            // Only a permission denial is shown to the user; other failures are just logged.
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "ReportIssue.btnImage_Clicked");
        }
    }
}

/*
 * Lets a member pick a video for a science project, checks its size, uploads it, then stores the
 * file name against the project and refreshes the page. The project passed to the constructor
 * decides which buttons are shown. Picking a file fills bytefileData, and the upload button then
 * sends those bytes through Video.UploadFile. After a reported success, the project is fetched
 * again by id so that ShowVideoStatus reflects the stored VideoFileName. A file must be picked
 * before uploading, or the upload only asks for one.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.ScienceExhibition;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using System.IO;

namespace TELRANOR.App.Views.ScienceExhibition;

public partial class UploadVideo : ContentPage
{
    /// <summary>
    /// Replaced by the freshly loaded project after a successful upload.
    /// </summary>
    ScienceProject selectedProject = new ScienceProject();
    List<ScienceProject> lstProject = new List<ScienceProject>();

    string photoImagePath = "";
    /// <summary>
    /// Holds the whole picked file in memory; null means no acceptable file is selected.
    /// </summary>
    private byte[] bytefileData;

    public UploadVideo(ScienceProject selectedProject)
    {
        InitializeComponent();

        this.selectedProject = selectedProject;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            ShowVideoStatus();
        }
        catch (Exception ex) { ExceptionLog.SaveErrorLog(ex, App.Member, "UploadVideo.OnAppearing"); }
    }

    /// <summary>
    /// A ProjectId of zero or less counts as an unsaved project, so uploading is blocked and the
    /// message label is shown. An empty VideoFileName selects the upload wording over the update
    /// wording. The view button is only ever made visible here, never hidden.
    /// </summary>
    void ShowVideoStatus()
    {
        if (selectedProject.ProjectId > 0)
        {
            lblMessage.IsVisible = false;
            btnUploadVideo.IsEnabled = true;
            if (selectedProject.VideoFileName != "")
            {
                btnViewVideo.IsVisible = true;
                btnVideoFile.Text = "Update Project Video (MP4 Only)";
            }
            else
            {
                btnVideoFile.Text = "Upload Project Video (MP4 Only)";
            }
        }
        else
        {
            lblMessage.IsVisible = true;
            btnUploadVideo.IsEnabled = false;
        }
    }


    private async void btnVideoFile_Clicked(object sender, EventArgs e)
    {
        try
        {
            //// Get video file name and update in control after it's selected.

            FileResult? result = await FilePicker.PickAsync(new PickOptions
            {
                PickerTitle = "Select a Video File",
                FileTypes = FilePickerFileType.Videos
            });

            if (result != null)
            {
                var stream = await result.OpenReadAsync();
                var memoryStream = new MemoryStream();
                stream.CopyTo(memoryStream);
                bytefileData = memoryStream.ToArray();

                // Size is in kilobytes, and 61440 KB is 60 × 1024. For example, a 62,914,560-byte
                // file gives exactly 61440 and is rejected, while one byte less gives 61439.999…
                // and passes.
                decimal fileSize = bytefileData.Count();
                fileSize = (fileSize / 1024);

                if (fileSize >= 61440)
                {
                    // Clearing the bytes keeps a rejected file from reaching UploadVideoFunction.
                    bytefileData = null;
                    await DisplayAlert(App.AppName, "File is more than 60 MB. Please upload video file less than 60 MB.", "Ok");
                    lblVideoFileName.Text = "Selected File: ";
                }
                else
                {
                    lblVideoFileName.Text = result.FileName;
                }
            }
        }
        catch (Exception ex) { ExceptionLog.SaveErrorLog(ex, App.Member, "UploadVideo.btnVideoFile_Clicked"); }
    }


    async void UploadVideoFunction()
    {
        try
        {
            if (bytefileData != null)
            {
                await DisplayAlert(App.AppName, "It's take time to upload video. Do not close app till further message.", "Ok");

                btnUploadVideo.Text = "Please wait..";
                btnUploadVideo.IsEnabled = false;

                TELRANOR.Core.Model.Video video = new TELRANOR.Core.Model.Video();
                video.FileData = bytefileData;
                // The uploaded name comes from ProjectNo, so every upload for a project uses the
                // same name.
                video.FileName = selectedProject.ProjectNo + ".mp4";

                // Only the exact string "OK" counts as success; any other result takes the failure
                // branch.
                string saveResult = await video.UploadFile(video, "video", "GMRT");
                if (saveResult == "OK")
                {
                    // The name is stored only after the file upload succeeded. If this returns
                    // false, no message is shown and the button keeps its "Please wait.." text.
                    if (await selectedProject.UpdateVideoFileName(App.Member.SecurityKey, selectedProject.ProjectId, video.FileName) == true)
                    {
                        await DisplayAlert(App.AppName, "Video uploaded successfully.", "Ok");
                        btnUploadVideo.Text = "Upload Video";
                        btnUploadVideo.IsEnabled = false;

                        //// Get uploaded project detail again.
                        lstProject = await selectedProject.GetProjectById(selectedProject.ProjectId);
                        // The first project returned by the reload replaces the local copy.
                        selectedProject = lstProject[0];
                        ShowVideoStatus();
                    }
                }
                else
                {
                    await DisplayAlert(App.AppName, "Video not uploaded successfully. Please try after some time. If this issue not resolved please send your video along with Project No on Whatsapp. Whataapp Mobile no: 5550100000.", "Ok");
                    btnUploadVideo.Text = "Upload Video";
                    btnUploadVideo.IsEnabled = false;
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please select video file.", "Ok");
            }
        }
        catch (Exception ex) { ExceptionLog.SaveErrorLog(ex, App.Member, "UploadVideo.UploadVideoFunction"); }
    }

    private async void btnViewVideo_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (selectedProject.VideoFileName != "")
            {
                // The video address is the stored file name appended to
                // Setting.scienceExhibitionMedia.
                await Navigation.PushAsync(new VideoPlayerView(Setting.scienceExhibitionMedia + selectedProject.VideoFileName));
            }
        }
        catch (Exception ex) { ExceptionLog.SaveErrorLog(ex, App.Member, "DayInHistory.btnViewVideo_Clicked"); }
    }

    private void btnUploadVideo_Clicked(object sender, EventArgs e)
    {
        // Because UploadVideoFunction is async void, this handler returns before the upload
        // finishes; exceptions are logged inside that method.
        UploadVideoFunction();
    }

}

/*
 * Shows one level's details and its list of activity links, and lets the learner mark the level
 * complete. OnAppearing loads the level, then its activities by the loaded level's id, and fills
 * the labels and list. The submit handler relies on the level already loaded into selectedLevel.
 * The two tap handlers open a link either in the in-app YoutubePlayer page or in the system
 * browser.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel.Communication;
using TELRANOR.Core.Model.Galravo;
using Plugin.MauiMTAdmob;
using TELRANOR.App.Views.AdViews;

namespace TELRANOR.App.Views.Galravo;

public partial class ActivityLevelPage : ContentPage
{
    long userLevelId;
    /// <summary>
    /// Can be null when passed in; the submit handler checks for this before updating the task
    /// status.
    /// </summary>
    Core.Model.Task.StudentTask selectedTask = new StudentTask();
    UserLevel selectedLevel = new UserLevel();
    List<UserActivityLevel> lstActivities = new List<UserActivityLevel>();
    /// <summary>
    /// Instance used to call the activity service methods; the submit handler calls through it
    /// while building a separate local object as the payload.
    /// </summary>
    UserActivityLevel activity = new UserActivityLevel();

    public ActivityLevelPage(long userLevelId,Core.Model.Task.StudentTask selectedTask)
	{
		InitializeComponent();
        this.selectedTask = selectedTask;
        this.userLevelId = userLevelId;

    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            selectedLevel = await selectedLevel.GetGalravoUserLevelById(App.Member.SecurityKey,userLevelId);
            // Learning medium ids 1, 3 and 4 get the English prompt; any other id gets the
            // non-English one.
            if (App.Member.SelectedStudent.LearningMedium.LearningMediumId == 1 || App.Member.SelectedStudent.LearningMedium.LearningMediumId == 3 || App.Member.SelectedStudent.LearningMedium.LearningMediumId == 4)
            {
                lblMessage.Text = "Understand this chapter again or view below videos.";
            }
            else
            {
                lblMessage.Text = "हा धडा / चॅप्टर पुन्हा समजून घ्या, अभ्यास करा किंवा खालील व्हिडिओ पहा. ";
            }


            lstActivities = await activity.GetGalravoActivityLevelDetails(App.Member.SecurityKey, selectedLevel.UserLevelId);
            cvActivity.ItemsSource = lstActivities;
            // Reuses each item's SecurityKey to hold a display label. An empty link gets the
            // chapter prompt, a link containing "youtu" gets the teachers label, and any other
            // link gets the other videos label.
            for (int i = 0; i < lstActivities.Count; i++)
            {
                if(lstActivities[i].Link == "")
                {
                    lstActivities[i].SecurityKey = "Understand this chapter again.";
                }
                else if(lstActivities[i].Link.Contains("youtu"))
                {
                    lstActivities[i].SecurityKey = "Teachers video";
                }
                else
                {
                    lstActivities[i].SecurityKey = "Diksha Videos";
                }
            }
            if(lstActivities.Count > 0)
            {
                // Sizes the list at 55 per row, so 4 activities give 220. With no activities the
                // height is left unchanged.
                cvActivity.HeightRequest = lstActivities.Count * 55;
            }        


            lblLevelNo.Text = "Level No: " + selectedLevel.LevelNo.ToString();
            lblChapterName.Text = "Chapter Name: " + selectedLevel.Chapter.ChapterName;
            lblSubjectName.Text = "Subject Name: " + selectedLevel.Chapter.Subject.SubjectName;

            // Status 174 disables submitting; submitting is only acted on at status 173.
            if(selectedLevel.LevelStatus.StatusId == 174)
            {
                btnSubmit.IsEnabled = false;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ActivityLevelPage.OnAppearing");

        }

    }


    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            if(selectedLevel.LevelStatus.StatusId == 173)
            {
                // Disabled while the update request runs so repeated taps do not send it again.
                btnSubmit.IsEnabled = false;

                UserActivityLevel activity = new UserActivityLevel();
                activity.UserLevel = new UserLevel();
                // This is the same object as selectedLevel, so assigning Student on the next lines
                // also changes selectedLevel.Student.
                activity.UserLevel = selectedLevel;
                activity.UserLevel.Student= new Student();
                activity.UserLevel.Student = App.Member.SelectedStudent;
                activity.SecurityKey = App.Member.SecurityKey;

                if(await this.activity.UpdateActivityCompletionStatus(activity))
                {
                    btnSubmit.IsEnabled = true;

                    if (selectedTask != null)
                    {
                        await selectedTask.UpdateTaskStatus(selectedTask);
                    }
                    // The interstitial ad is shown only if it has already loaded; otherwise the
                    // page closes without one.
                    GoogleAds.InitializeInterstitialAdmob();
                    if (CrossMauiMTAdmob.Current.IsInterstitialLoaded())
                    {
                        CrossMauiMTAdmob.Current.ShowInterstitial();
                    }

                    // Closes this page as a modal, after the activity and any task update have
                    // finished.
                    await Navigation.PopModalAsync();

                }
                else
                {
                    btnSubmit.IsEnabled = true;
                }

                
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ActivityLevelPage.btnSubmit_Clicked");

        }
    }



    private async void cvContentList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var list = e.CurrentSelection.FirstOrDefault() as UserActivityLevel;
        if (list == null)
        {
            return;
        }
        // Links containing "youtu" are pushed onto the navigation stack in the in-app player; any
        // other link opens in the system browser.
        if (list.Link.Contains("youtu"))
        {
            await Navigation.PushAsync(new YoutubePlayer(list.Link));

        }
        else
        {
            await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(list.Link, BrowserLaunchMode.SystemPreferred);

        }

    }

    private async void btnViewVideo_Clicked(object sender, EventArgs e)
    {
        var list = (sender as Button).CommandParameter as UserActivityLevel;
        // An empty link shows an alert instead of opening anything. Only links containing
        // "youtube" open modally in the in-app player; other links open in the browser.
        if (list.Link != "")
        {
            if (list.Link.Contains("youtube"))
            {
                await Navigation.PushModalAsync(new YoutubePlayer(list.Link));

            }
            else
            {
                await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(list.Link, BrowserLaunchMode.SystemPreferred);

            }
        }
        else
        {
            await DisplayAlert(App.AppName, "Video link will be available soon.", "Ok");
        }


    }
}

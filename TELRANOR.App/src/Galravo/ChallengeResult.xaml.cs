/*
 * Shows a student's result for one teacher challenge. The constructor stores the challenge, and
 * each time the page appears it fetches that challenge's question results for the member's
 * currently selected student and binds them to the question list. It then turns every non-empty
 * image name into a full path and sets matching visibility flags. It also sums marks and time
 * bonuses into the points label. The back button is replaced by a push to the assessment home
 * page.
 */
using TELRANOR.App.Views.AdViews;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using SkiaSharp;

namespace TELRANOR.App.Views.Galravo;

public partial class ChallengeResult : ContentPage
{
    /// <summary>
    /// Replaced by the challenge passed to the constructor, which OnAppearing reads for its number
    /// and id.
    /// </summary>
    TeacherChallenge selectedAssignment = new TeacherChallenge();
    List<TeacherChallengeQuestion> lstQuestion = new List<TeacherChallengeQuestion>();

    public ChallengeResult(TeacherChallenge assignment)
    {
        InitializeComponent();
        selectedAssignment = assignment;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            lblTestName.Text = "Challenge No: " + selectedAssignment.ChallengeNo.ToString();
            // Results are tied to the security key and the selected student, so they change if
            // another student is chosen.
            lstQuestion = await new TeacherChallengeQuestion().GetChallengeResultByChallengeId(App.Member.SecurityKey, selectedAssignment.TeacherChallengeId, App.Member.SelectedStudent.StudentId);
            cvQuestion.ItemsSource = lstQuestion;
            int totalPoints = 0;
            foreach (TeacherChallengeQuestion que in lstQuestion)
            {
                // Each question adds both its marks and its time bonus, e.g. 5+2 and 3+0 give 10.
                totalPoints = totalPoints + que.Marks + que.TimeBonus;
                // Only an empty name counts as no image, and the same check repeats for each
                // option.
                if (que.QuestionImageName != "")
                {
                    que.QuestionImageName = Setting.GalravoImage + que.QuestionImageName;
                    que.IsQueImageAvailable = true;
                }
                else
                    que.IsQueImageAvailable = false;
                if (que.Option1ImageName != "")
                {
                    que.Option1ImageName = Setting.GalravoImage + que.Option1ImageName;
                    que.IsOption1ImageAvailable = true;
                }
                else
                    que.IsOption1ImageAvailable = false;
                if (que.Option2ImageName != "")
                {
                    que.Option2ImageName = Setting.GalravoImage + que.Option2ImageName;
                    que.IsOption2ImageAvailable = true;
                }
                else
                    que.IsOption2ImageAvailable = false;
                if (que.Option3ImageName != "")
                {
                    que.Option3ImageName = Setting.GalravoImage + que.Option3ImageName;
                    que.IsOption3ImageAvailable = true;
                }
                else
                    que.IsOption3ImageAvailable = false;
                if (que.Option4ImageName != "")
                {
                    que.Option4ImageName = Setting.GalravoImage + que.Option4ImageName;
                    que.IsOption4ImageAvailable = true;
                }
                else
                    que.IsOption4ImageAvailable = false;
            }
            lblMarks.Text = "Total Earn Points: " + totalPoints.ToString();
        }
        catch (Exception ex)
        {
            // A failure partway leaves whatever labels and items were already set.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeResult.OnAppearing");
        }
    }

    protected override bool OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        MainThread.BeginInvokeOnMainThread(async () => { await Navigation.PushAsync(new AssessmentHome()); });
        // Returning true stops the default back navigation, so only the pushed page is shown.
        return true;
    }
}

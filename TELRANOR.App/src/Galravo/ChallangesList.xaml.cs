/*
 * Lists randomly chosen teacher challenges for the selected student and lets the user start or
 * share one from its row buttons. Starting asks for confirmation, stamps the challenge with the
 * member's student and security key, and opens the exam page only if saving returns true. Load
 * errors are logged, not shown.
 */
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.Views.Galravo;

public partial class ChallangesList : ContentPage
{
    /// <summary>
    /// Used only as the object that fetches the challenge list.
    /// </summary>
    TeacherChallenge challenge = new TeacherChallenge();
    List<TeacherChallenge> lstChallange = new List<TeacherChallenge>();
    public ChallangesList()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs each time the page is shown, so the list is fetched again whenever the tab reappears.
    /// </summary>
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            lstChallange = await challenge.GetTeacherChallangesRandom(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId, App.Member.SelectedStudent.SchoolClass.ClassId, App.Member.SelectedStudent.SchoolBoard.BoardId, App.Member.SelectedStudent.LearningMedium.LearningMediumId);
            cvAssignment.ItemsSource = lstChallange;
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ChallangesList.OnAppearing");
        }
    }

    private async void btnSolveChallenge_Clicked(object sender, EventArgs e)
    {
        var btn = sender as Button;
        // Each row's button carries its bound challenge as the command parameter.
        var selChallenge = btn.CommandParameter as TeacherChallenge;
        selChallenge.Student = new Core.Model.Student();
        selChallenge.Student = App.Member.SelectedStudent;
        var result = await DisplayAlert(App.AppName, "Once the question comes up, it has to be answered.", "yes", "no");
        if (result)
        {
            selChallenge.SecurityKey = App.Member.SecurityKey;
            if (await selChallenge.SaveUserTeacherChallenge(selChallenge))
            {
                await Navigation.PushAsync(new ChallengeExam(selChallenge));
            }
        }

    }

    private async void btnShare_Clicked(object sender, EventArgs e)
    {
        var btn = sender as Button;
        var selChallenge = btn.CommandParameter as TeacherChallenge;
        Helper.Utilities util = new Helper.Utilities();
        await util.ShareTeacherChallange(selChallenge);
    }
}

/*
 * Shows the selected student's solved challenges and opens a tapped one either as an exam or as
 * its result. The list reloads each time the page appears, keyed by the member's security key and
 * student id, and load failures are only logged.
 */
using TELRANOR.App.Views.Galravo;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.Views.Galravo;

public partial class SolvedChallanges : ContentPage
{
    TeacherChallenge assignment = new TeacherChallenge();
    List<TeacherChallenge> lstAssignment = new List<TeacherChallenge>();
    public SolvedChallanges()
    {
        InitializeComponent();
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            lstAssignment = await assignment.GetSolvedChallenges(App.Member.SecurityKey, 
                App.Member.SelectedStudent.StudentId);
            cvAssignment.ItemsSource = lstAssignment;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "SolvedChallanges.OnAppearing");
        }
    }

    private async void cvAssignment_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        TeacherChallenge selectedAssignment = new TeacherChallenge();
        selectedAssignment = e.CurrentSelection.FirstOrDefault() as TeacherChallenge;

        // CurrentSelection is empty when the selection is cleared, which gives null here.
        if (selectedAssignment == null)
            return;

        // Any count other than 10, such as 7, asks for confirmation before the exam opens, while
        // exactly 10 goes straight to the results.
        if (selectedAssignment.QuestionsSolved != 10)
        {
            if (await DisplayAlert(App.AppName, "Once the question comes up, it has to be answered.", "yes", "no"))
            {
                await Navigation.PushAsync(new ChallengeExam(selectedAssignment));
            }
        }
        else
        {
            await Navigation.PushAsync(new ChallengeResult(selectedAssignment));
        }
    }
}

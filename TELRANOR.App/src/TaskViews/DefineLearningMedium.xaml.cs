/*
 * Lets the user pick a learning medium for the selected student and a given task, then saves it.
 * OnAppearing loads the mediums for the student's school board into a picker. On submit, the
 * chosen medium's id is sent to UpdateLearningMedium along with the student, board, class and
 * task. If that succeeds, App.Member is reloaded and the same selected student is restored before
 * the modal page closes. Exceptions in either step are logged through SaveErrorLog rather than
 * shown to the user.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using TELRANOR.Core.Services;
using static System.Net.Mime.MediaTypeNames;
using TELRANOR.App.Views;
namespace TELRANOR.App.Views.TaskViews;

public partial class DefineLearningMedium : ContentPage
{
    /// <summary>
    /// This instance is used only to call GetLearningMedium; its own values are never read.
    /// </summary>
    LearningMedium learningMedium = new LearningMedium();
    /// <summary>
    /// Kept in the same order as the picker items, which are projected from it, so a picker index
    /// also indexes this list.
    /// </summary>
    List<LearningMedium> lstlearningMedium = new List<LearningMedium>();
    MemberDataService memberDataService = new MemberDataService();
    StudentTask selectedTask = new StudentTask();
    public DefineLearningMedium(StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }

    /// <summary>
    /// Desc    : This code use for get learning medium.
    /// </summary>
    protected async override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // OnAppearing runs each time the page is shown, so both the list and the picker items
            // are refetched each time.
            lstlearningMedium = await learningMedium.GetLearningMedium(App.Member.SecurityKey, App.Member.SelectedStudent.SchoolBoard.BoardId);
            pickerLearningMedium.ItemsSource = lstlearningMedium.Select(x => x.LearningMediumName).ToArray();
        }
        catch (Exception ex)
        {
            ex.SaveErrorLog(App.Member, "DefineLearningMedium.OnAppearing");
        }

    }

    /// <summary>
    /// Desc    : This event use for submit data and update database.
    /// </summary>
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (pickerLearningMedium.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select learning medium.", "Ok");
                return;
            }

            Student student = new Student();
            student.SecurityKey = App.Member.SecurityKey;
            student.LearningMedium = new LearningMedium();
            // The picker index maps straight to this list, e.g. SelectedIndex 2 gives
            // lstlearningMedium[2].
            student.LearningMedium.LearningMediumId = lstlearningMedium[pickerLearningMedium.SelectedIndex].LearningMediumId;
            student.StudentId = App.Member.SelectedStudent.StudentId;
            student.SchoolBoard = new SchoolBoard();
            student.SchoolBoard.BoardId = App.Member.SelectedStudent.SchoolBoard.BoardId;
            student.SchoolClass = new SchoolClass();
            student.SchoolClass.ClassId = App.Member.SelectedStudent.SchoolClass.ClassId;
            student.Task = selectedTask;

            if (await student.UpdateLearningMedium(student))
            {
                // Saved before App.Member is replaced, so the key can be put back on the reloaded
                // member and the student reselected.
                string securityKey = App.Member.SecurityKey;
                long studentId = App.Member.SelectedStudent.StudentId;

                App.Member = memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                App.Member.SecurityKey = securityKey;
                // FirstOrDefault leaves SelectedStudent null if the reloaded member's lstStudent
                // has no student with this id.
                App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == studentId).FirstOrDefault();
                // The page closes only when the update returns true; on false it stays open with
                // no message.
                await Navigation.PopModalAsync();
            }
        }
        catch (Exception ex)
        {
            ex.SaveErrorLog(App.Member, "DefineLearningMedium.btnSubmit_Clicked");
        }
    }
}

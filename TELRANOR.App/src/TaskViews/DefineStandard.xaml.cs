/*
 * Lets the user pick a school board and a standard for the currently selected student, then saves
 * both against the given task. When the page appears, the two lookup lists are fetched using the
 * member's security key, and each list's names are copied into its picker. Because of that, a
 * picker's SelectedIndex points straight into the matching list. On a successful save, the global
 * member is reloaded, the selected student is restored by id, and the modal page closes.
 */
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.TaskViews;

public partial class DefineStandard : ContentPage
{
    SchoolClass standard = new SchoolClass();
    /// <summary>
    /// Kept in the same order as pickerStandard's items, so pickerStandard.SelectedIndex indexes
    /// this list directly.
    /// </summary>
    List<SchoolClass> lstStandard = new List<SchoolClass>();
    SchoolBoard schoolBoard = new SchoolBoard();
    /// <summary>
    /// Kept in the same order as pickerBoard's items, so pickerBoard.SelectedIndex indexes this
    /// list directly.
    /// </summary>
    List<SchoolBoard> lstSchoolBoard = new List<SchoolBoard>();
    Core.Services.MemberDataService memberDataService = new Core.Services.MemberDataService();

    Core.Model.Task.StudentTask selectedTask = new Core.Model.Task.StudentTask();
    public DefineStandard(Core.Model.Task.StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }

    protected async override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // Each list is replaced wholesale on every appearance, so the pickers always match the
            // most recent fetch.
            lstSchoolBoard = await schoolBoard.GetBoard(App.Member.SecurityKey);
            pickerBoard.ItemsSource = lstSchoolBoard.Select(x => x.BoardName).ToArray();

            lstStandard = await standard.GetAllStandard(App.Member.SecurityKey);
            pickerStandard.ItemsSource = lstStandard.Select(x => x.ClassName).ToArray();
        }
        catch (Exception ex)
        {
            // Failures are only logged, so the pickers stay empty and no alert is shown.
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineStandard.OnAppearing");
        }
    }
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Standard is checked before board, and each check stops at the first missing choice.
            if (pickerStandard.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select standard.", "Ok");
                return;
            }
            if (pickerBoard.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select board.", "Ok");
                return;
            }
            Student student = new Student();
            student.SecurityKey = App.Member.SecurityKey;
            student.SchoolBoard = new SchoolBoard();
            // Only the ids are sent. Index 2 in the picker maps to lstSchoolBoard[2].
            student.SchoolBoard.BoardId = lstSchoolBoard[pickerBoard.SelectedIndex].BoardId;
            student.SchoolClass = new SchoolClass();
            student.SchoolClass.ClassId = lstStandard[pickerStandard.SelectedIndex].ClassId;
            student.StudentId = App.Member.SelectedStudent.StudentId;
            student.Task = selectedTask;
            if (await student.UpdateBoardStandard(student))
            {
                // The key and student id are read before App.Member is replaced, and the key is
                // then copied onto the reloaded member.
                string code = App.Member.SecurityKey;
                long studentId = App.Member.SelectedStudent.StudentId;
                App.Member = (memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId));
                App.Member.SecurityKey = code;
                // FirstOrDefault leaves SelectedStudent null if the reloaded member no longer
                // lists that student.
                App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == studentId).FirstOrDefault();

                // Runs only when the update returns true, so a false result leaves the page open
                // with no message.
                await Navigation.PopModalAsync();
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineStandard.btnSubmit_Clicked");
        }
    }
}

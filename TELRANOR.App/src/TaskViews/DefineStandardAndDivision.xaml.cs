/*
 * Lets the user choose a board, a standard and a division for the selected student, then saves all
 * three against the given task. When the page appears, standards and boards are loaded with the
 * member's security key, and their names fill the two pickers in list order. Divisions depend on
 * the chosen standard: each time a standard is picked, pickerStandard_SelectedIndexChanged fetches
 * that standard's divisions for the student's school and refills the division picker. So a
 * division can be chosen only after a standard. On a successful save, the global member is
 * reloaded, the same student is reselected by id, and the modal closes.
 */
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.TaskViews;

public partial class DefineStandardAndDivision : ContentPage
{
    SchoolClass standard = new SchoolClass();
    /// <summary>
    /// Matches pickerStandard's item order, so its SelectedIndex indexes this list.
    /// </summary>
    List<SchoolClass> lstStandard = new List<SchoolClass>();
    SchoolBoard schoolBoard = new SchoolBoard();
    /// <summary>
    /// Matches pickerBoard's item order, so its SelectedIndex indexes this list.
    /// </summary>
    List<SchoolBoard> lstSchoolBoard = new List<SchoolBoard>();
    SchoolDivision division = new SchoolDivision();
    /// <summary>
    /// Stays empty until a standard is selected, and is replaced whenever the standard changes, so
    /// it always mirrors pickerDivision's current items.
    /// </summary>
    List<SchoolDivision> lstDivision = new List<SchoolDivision>();
    Core.Services.MemberDataService memberDataService = new Core.Services.MemberDataService();

    Core.Model.Task.StudentTask selectedTask = new Core.Model.Task.StudentTask();
    public DefineStandardAndDivision(Core.Model.Task.StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }
    protected async override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            lstStandard = await standard.GetAllStandard(App.Member.SecurityKey);
            pickerStandard.ItemsSource = lstStandard.Select(x => x.ClassName).ToArray();

            lstSchoolBoard = await schoolBoard.GetBoard(App.Member.SecurityKey);
            pickerBoard.ItemsSource = lstSchoolBoard.Select(x => x.BoardName).ToArray();
        }
        catch (Exception ex)
        {
            // Errors are logged without any alert, which leaves the affected pickers unfilled.
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineStandardAndDivision.OnAppearing");
        }
    }
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Validation runs in the order board, standard, division, and returns on the first
            // unset picker.
            if (pickerBoard.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select board.", "Ok");
                return;
            }
            if (pickerStandard.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select standard.", "Ok");
                return;
            }
            if (pickerDivision.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select division.", "Ok");
                return;
            }
            Student student = new Student();
            student.SecurityKey = App.Member.SecurityKey;
            student.SchoolBoard = new SchoolBoard();
            student.SchoolBoard.BoardId = lstSchoolBoard[pickerBoard.SelectedIndex].BoardId;
            student.SchoolClass = new SchoolClass();
            student.SchoolClass.ClassId = lstStandard[pickerStandard.SelectedIndex].ClassId;
            student.SchoolDivision = new SchoolDivision();
            // Reads from the list loaded for the currently selected standard, so the division id
            // belongs to that standard.
            student.SchoolDivision.DivisionId = lstDivision[pickerDivision.SelectedIndex].DivisionId;
            student.StudentId = App.Member.SelectedStudent.StudentId;
            student.Task = selectedTask;
            if (await student.UpdateBoardStandardDivision(student))
            {
                // The key and student id are captured before App.Member is overwritten, and the
                // key is reapplied to the reloaded member.
                string code = App.Member.SecurityKey;
                long studentId = App.Member.SelectedStudent.StudentId;
                App.Member = (memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId));
                App.Member.SecurityKey = code;
                // If the reloaded member does not list this student, SelectedStudent becomes null.
                App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == studentId).FirstOrDefault();

                // Closes only when the update reports true. A false result keeps the page open
                // silently.
                await Navigation.PopModalAsync();
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineStandardAndDivision.btnSubmit_Clicked");
        }
    }

    private async void pickerStandard_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Skips the fetch when the selection is cleared, so the previous division list stays
            // in place.
            if (pickerStandard.SelectedIndex != -1)
            {
                // The lookup is scoped by both the class id and the selected student's school id,
                // so each school gets its own divisions for a standard.
                lstDivision = await division.GetDivisionByStandardId(App.Member.SecurityKey, lstStandard[pickerStandard.SelectedIndex].ClassId, App.Member.SelectedStudent.School.SchoolId);
                pickerDivision.ItemsSource = lstDivision.Select(x => x.DivisionName).ToArray();
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "DefineStandardAndDivision.pickerStandard_SelectedIndexChanged");
        }
    }
}

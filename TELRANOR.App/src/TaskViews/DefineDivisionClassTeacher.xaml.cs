/*
 * A modal page where the user picks a standard and then one of its divisions, and submits a
 * class-teacher update tied to the task it was opened with. On each appearance it fetches standard
 * mappings for the selected student's id into the standard picker. Choosing a standard fetches
 * that class and school's divisions into the division picker. Submit sends the chosen division
 * with the current member's key and the task, and closes the page only on success. Cancel sends a
 * task status update and closes. Each list is the ItemsSource of its picker, so a picker's
 * SelectedIndex indexes straight into it.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using TELRANOR.Core.Services;
using static Microsoft.Maui.Controls.Picker;

namespace TELRANOR.App.Views.TaskViews;

public partial class DefineDivisionClassTeacher : ContentPage
{
    #region variable decalaration
        /// <summary>
        /// Set by the constructor. It is attached to the update on submit and passed to
        /// UpdateTaskStatus on cancel.
        /// </summary>
        StudentTask selectedTask = new StudentTask(); 

        /// <summary>
        /// Used only to call GetStandardByTeacherId.
        /// </summary>
        TeacherStandardMapping teacherStandardMapping = new TeacherStandardMapping();
        TeacherStandardMapping selectedStandardMapping = new TeacherStandardMapping();
        /// <summary>
        /// Becomes pickerStandard.ItemsSource, so the picker's SelectedIndex indexes this list
        /// directly.
        /// </summary>
        List<TeacherStandardMapping> lstTeacherStandardMapping = new List<TeacherStandardMapping>();

        /// <summary>
        /// Used only to call GetDivisionByStandardId.
        /// </summary>
        SchoolDivision division = new SchoolDivision();
        /// <summary>
        /// Replaced on every standard change; the division picker's SelectedIndex indexes it.
        /// </summary>
        List<SchoolDivision> lstDivision = new List<SchoolDivision>();

    #endregion
    #region constructor

    public DefineDivisionClassTeacher(StudentTask selectedTask)
    {
		InitializeComponent();
        this.selectedTask = selectedTask;
    }

    #endregion

    #region method

    protected async override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // The selected student's id is the value passed as the teacher id here.
            lstTeacherStandardMapping = await teacherStandardMapping.GetStandardByTeacherId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
            pickerStandard.ItemsSource = lstTeacherStandardMapping;
            // Shows each mapping's nested Stanadard.ClassName.
            pickerStandard.ItemDisplayBinding = new Binding("Stanadard.ClassName");
        }
        catch (Exception ex)
        {
            // A failed load is logged and swallowed, leaving the standard picker without items.
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineDivisionClassTeacher.OnAppearing");
        }
    }

    #endregion

    #region event

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // -1 means no division is chosen yet.
            if (pickerDivision.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select division.", "Ok");
                return;
            }
            SchoolDivision std = new SchoolDivision();
            std.SecurityKey = App.Member.SecurityKey;
            // The index is valid against lstDivision because that list is the division picker's
            // ItemsSource.
            std.DivisionId = lstDivision[pickerDivision.SelectedIndex].DivisionId;
            std.ClassTeacher = new SchoolStaff();
            // The staff id is taken from the selected student's id.
            std.ClassTeacher.StaffId = App.Member.SelectedStudent.StudentId;
            std.Task = new StudentTask();
            std.Task = selectedTask;
            // The modal closes only when UpdateClassTeacher returns true. On false the page stays
            // open with no message.
            if (await std.UpdateClassTeacher(std))
            {
                await Navigation.PopModalAsync();
            }
        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineDivisionClassTeacher.btnSubmit_Clicked");
        }
    }

    private async void pickerStandard_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (pickerStandard.SelectedIndex == -1)
            {
                // No standard is selected, so divisions are not fetched.
                await DisplayAlert(App.AppName, "Please select standard.", "Ok");
                return;
            }

            selectedStandardMapping = lstTeacherStandardMapping[pickerStandard.SelectedIndex];
            // Clears the old standard's divisions before the await, so they are not shown while
            // the new ones load.
            pickerDivision.ItemsSource = null;
            // Filters by the chosen mapping's class id and school id.
            lstDivision = await division.GetDivisionByStandardId(App.Member.SecurityKey, selectedStandardMapping.Stanadard.ClassId, selectedStandardMapping.School.SchoolId);
            pickerDivision.ItemsSource = lstDivision;
            pickerDivision.ItemDisplayBinding = new Binding("DivisionName");
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineDivisionClassTeacher.pickerStandard_SelectedIndexChanged");
        }
    }

    private async void btnCancel_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Cancel still sends a task status update before closing the page.
            await selectedTask.UpdateTaskStatus(selectedTask);
            await Navigation.PopModalAsync();
        }
        catch (Exception ex)
        {

            // If either call throws, the page stays open.
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineDivisionClassTeacher.btnCancel_Clicked");
        }
    }

    #endregion

}

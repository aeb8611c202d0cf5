/*
 * Lets the user promote a teacher from the selected student's school to school admin. OnAppearing
 * fills a picker with teacher names from GetTeacherBySchoolId. Submit sends the picked teacher's
 * id with the SchoolAdmin role to UpdateRole and alerts the user on success. The page stays open
 * after success, and Cancel closes the modal.
 */
using TELRANOR.Core.Helper;
using static System.Net.Mime.MediaTypeNames;
using TELRANOR.Core.Model;
using TELRANOR.App.Views;
namespace TELRANOR.App.Views.TaskViews;

public partial class DefineSchoolAdmin : ContentPage
{
    /// <summary>
    /// This instance is used only to call GetTeacherBySchoolId.
    /// </summary>
    Student teacher = new Student();
    /// <summary>
    /// Kept in the same order as the picker's names, so SelectedIndex indexes this list directly.
    /// </summary>
    List<Student> lstTeacher = new List<Student>();
    public DefineSchoolAdmin()
	{
		InitializeComponent();
	}

    protected async override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            lstTeacher= await teacher.GetTeacherBySchoolId(App.Member.SecurityKey, App.Member.SelectedStudent.School.SchoolId);
            pickerTeacher.ItemsSource = lstTeacher.Select(x=>x.FullName).ToArray();
        }
        catch (Exception ex)
        {
            ex.SaveErrorLog(App.Member, "DefineSchoolAdmin.OnAppearing");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (pickerTeacher.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select teacher name from list.", "Ok");
                return;
            }

            Student teacherNew = new Student();
            teacherNew.SecurityKey = App.Member.SecurityKey;
            teacherNew.Role = new Role();
            // The role enum value is cast to long to fit RoleId.
            teacherNew.Role.RoleId = (long)TELRANOR.Core.Enum.Lists.Role.SchoolAdmin;
            teacherNew.StudentId = lstTeacher[pickerTeacher.SelectedIndex].StudentId;
            // A false result shows no message, and the page stays open.
            if (await teacherNew.UpdateRole(teacherNew))
            {
                await DisplayAlert(App.AppName, "School admin define successfully.", "Ok");
            }
        }
        catch (Exception ex)
        {
            ex.SaveErrorLog(App.Member, "DefineSchoolAdmin.btnSubmit_Clicked");
        }
    }

    private async void btnCancel_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopModalAsync();
    }
}

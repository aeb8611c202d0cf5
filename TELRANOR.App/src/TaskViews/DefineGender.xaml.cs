/*
 * A modal page that sets the selected student's gender as part of a task. On appearing it fills
 * the picker with the names of the genders from GetGender, in list order. Submit sends
 * UpdateGender with the chosen gender's id. On success it reloads App.Member, restores its
 * security key, reselects the same student by id, and closes the page.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using TELRANOR.Core.Services;
using static Microsoft.Maui.Controls.Picker;

namespace TELRANOR.App.Views.TaskViews;

public partial class DefineGender : ContentPage
{
    #region variable declaration

        Gender gender = new Gender();
        List<Gender> lstGender = new List<Gender>();

        #region member data service

        /// <summary>
        /// Used to reload the member after a successful gender update.
        /// </summary>
        MemberDataService memberDataService = new MemberDataService();

        #endregion

        StudentTask selectedTask = new StudentTask();

    #endregion
    #region constructor

    public DefineGender(StudentTask selectedTask)
    {
		InitializeComponent();
        this.selectedTask = selectedTask;
    }

    #endregion

    #region method

    protected override void OnAppearing()
    {
        base.OnAppearing();
        lstGender = gender.GetGender();
        // The picker holds only name strings in lstGender order, so SelectedIndex maps back to
        // lstGender for the id.
        pickerGender.ItemsSource = lstGender.Select(x => x.GenderName).ToArray();
    }

    #endregion

    #region event

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // -1 means nothing is picked, so the user is alerted and nothing is sent.
            if (pickerGender.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select gender.", "Ok");
                return;
            }

            Student std = new Student();
            std.SecurityKey = App.Member.SecurityKey;
            std.Gender = new Gender();
            std.Gender.GenderId = lstGender[pickerGender.SelectedIndex].GenderId;
            std.StudentId = App.Member.SelectedStudent.StudentId;
            std.Task = selectedTask;
            if (await std.UpdateGender(std))
            {
                // Both values are read before App.Member is replaced by the reload.
                string SecurityKey = App.Member.SecurityKey;
                long studentId = App.Member.SelectedStudent.StudentId;
                App.Member = memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                // The reloaded member gets the previous session's security key.
                App.Member.SecurityKey = SecurityKey;

                // FirstOrDefault leaves SelectedStudent null if the id is not in the reloaded
                // lstStudent.
                App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == studentId).FirstOrDefault();

                await Navigation.PopModalAsync();
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, and the page stays open.
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineGender.btnSubmit_Clicked");
        }
    }

    #endregion


}

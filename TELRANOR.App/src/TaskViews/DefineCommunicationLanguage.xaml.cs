/*
 * Lets the user choose an app language from a picker and save it against the selected student and
 * task. OnAppearing loads the language list and shows only the names, so the picker index maps
 * straight onto lstLanguage. OnSubmitClicked validates the choice and calls UpdateAppLanguage. On
 * success it reloads App.Member, restores the security key and reselected student, then closes the
 * modal page. The buttons stay disabled while a submit is in progress and are re-enabled on every
 * exit path.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.TaskViews;

public partial class DefineCommunicationLanguage : ContentPage
{
	/// <summary>
	/// Its order must match the picker's items, because SelectedIndex is used to index this list.
	/// </summary>
	List<Language> lstLanguage = new List<Language>();
	StudentTask selectedTask = new StudentTask();
	MemberDataService memberDataService = new MemberDataService();
	public DefineCommunicationLanguage(StudentTask selectedTask)
	{
		InitializeComponent();
		this.selectedTask = selectedTask;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
			lstLanguage = Language.GetAppLanguage();
			LanguagePicker.ItemsSource = null;
			LanguagePicker.ItemsSource = lstLanguage.Select(x => x.LanguageName).ToArray();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineCommunicationLanguage.OnAppearing");
        }
    }


    private async void OnSubmitClicked(object sender, EventArgs e)
	{
		try
		{
			// Disabling both buttons blocks a second submit or a cancel while the awaits below are
			// pending.
			btnSubmit.IsEnabled = false;
			btnCancel.IsEnabled = false;
			if (LanguagePicker.SelectedIndex == -1)
			{
                await this.DisplayAlert(App.AppName, "Please select your app language", "Ok");
                VisualStateManager.GoToState(LanguagePicker, "Invalid");
                btnSubmit.IsEnabled = true;
                btnCancel.IsEnabled = true;
                return;
            }
            Language language = new Language();
			// The list entry itself is used, so the Task, Student and SecurityKey assignments
			// below modify the object held in lstLanguage.
			language = lstLanguage[LanguagePicker.SelectedIndex];

            language.Task = new StudentTask();
			language.Task = selectedTask;
			language.Student = new Student();
			language.Student.StudentId = App.Member.SelectedStudent.StudentId;
			language.SecurityKey = App.Member.SecurityKey;

			if (await language.UpdateAppLanguage(language))
			{
				// These are saved before App.Member is replaced because the reloaded member gets
				// the old key back. Its selected student is found again by id; FirstOrDefault
				// yields null if that id is no longer in lstStudent.
				var securitykey = App.Member.SecurityKey;
                var studentId = App.Member.SelectedStudent.StudentId;
                App.Member = memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                App.Member.SecurityKey = securitykey;
                App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == studentId).FirstOrDefault();
                btnSubmit.IsEnabled = true;
                btnCancel.IsEnabled = true;
				await this.DisplayAlert(App.AppName, "App language updated successfully.", "Ok");
				await Navigation.PopModalAsync();
			}
            else
            {
                await this.DisplayAlert(App.AppName, "App language not updated successfully. Please call customer care : 555-0100", "Ok");
                btnSubmit.IsEnabled = true;
                btnCancel.IsEnabled = true;
            }
        }
		catch (Exception ex)
		{
            // The buttons are re-enabled after logging so the user can retry or cancel.
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineCommunicationLanguage.OnSubmitClicked");
            btnSubmit.IsEnabled = true;
            btnCancel.IsEnabled = true;
        }
    }

    private async void OnCancelClicked(object sender, EventArgs e)
	{
		// Closes the page without saving anything.
		await Navigation.PopModalAsync();
	}
}

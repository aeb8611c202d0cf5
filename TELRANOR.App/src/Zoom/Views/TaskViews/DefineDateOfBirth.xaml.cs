/*
 * Lets the member pick the selected student's birth date, no later than today, and sends it along
 * with the task. Only when the update succeeds is the member reloaded, with the security key and
 * selected student carried over, before the modal closes.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;

using TELRANOR.App;

using System;
using Microsoft.Maui.Controls;
using TELRANOR.Core.Services;
using System.Linq;

namespace Zoom.Views.TaskViews;

public partial class DefineDateOfBirth : ContentPage
{
    MemberDataService memberDataService = new MemberDataService();
    StudentTask selectedTask = new StudentTask();

    public DefineDateOfBirth(StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;

        // Initialize the DatePicker
        pickDob.Date = DateTime.Now;
        pickDob.MaximumDate = DateTime.Now; // Do not allow future dates
    }
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            TELRANOR.Core.Model.Student s = new TELRANOR.Core.Model.Student
            {
                SecurityKey = App.Member.SecurityKey,
                BirthDate = pickDob.Date?.ToString("yyyy-MM-dd"),
                StudentId = App.Member.SelectedStudent.StudentId,
                Task = selectedTask
            };

            // A false result leaves the page open with nothing refreshed.
            if (await s.UpdateDateofBirth(s))
            {

                // The key and student id are saved first because App.Member is replaced below; the
                // student is then found again by id, and is null if the reloaded list lacks it.
                string key = App.Member.SecurityKey;
                var studentId = App.Member.SelectedStudent.StudentId;
                App.Member = memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                App.Member.SecurityKey = key;
                App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == studentId).FirstOrDefault();
                await Navigation.PopModalAsync(); // Close the modal after saving
            }



        }
        catch (Exception ex)
        {
            // Any failure is logged and the page stays open.
            ExceptionLog.SaveErrorLog(ex, App.Member, "DefineDateOfBirth.btnSubmit_Clicked");
        }
    }

}

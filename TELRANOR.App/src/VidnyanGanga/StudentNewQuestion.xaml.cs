/*
 * Lets the current member pick a session and submit a typed question for it. Each time the page
 * appears it loads the sessions and fills the picker with their names, keeping the full list so
 * the picker's index leads back to a session id. Submit checks both inputs, builds a question
 * carrying the session, the member's security key and the selected student, and saves it. An alert
 * reports success, failure or missing input, and exceptions are logged.
 */
using System.Net.Http.Json;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class StudentNewQuestion : ContentPage
{
    public StudentNewQuestion()
    {
        InitializeComponent();
    }
    /// <summary>
    /// Runs parallel to the picker's items: Select keeps the order, so picker index i is
    /// lstSession[i], which lets submit read the SessionId.
    /// </summary>
    List<TELRANOR.Core.Model.VidnyanGanga.VGHCSession> lstSession = new List<Core.Model.VidnyanGanga.VGHCSession>();

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Reloaded on every appearance, so the picker and this list are both replaced
            // together.
            lstSession = await new TELRANOR.Core.Model.VidnyanGanga.VGHCSession().GetHCSession();
            pickSessionName.ItemsSource = lstSession.Select(x => x.SessionName).ToArray();
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "StudentNewQuestion.OnAppearing");
        }
    }
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            TELRANOR.Core.Model.VidnyanGanga.VGHCStudentQue student = new TELRANOR.Core.Model.VidnyanGanga.VGHCStudentQue();
            // SelectedIndex is -1 while nothing is picked, so both a non-blank question and a
            // chosen session are required.
            if (!string.IsNullOrWhiteSpace(txtTypeYourQuestion.Text) && pickSessionName.SelectedIndex != -1)
            {
                // A disabled button raises no Clicked, so further taps do nothing while the save
                // is awaited.
                btnSubmit.IsEnabled = false;
                student.QueText = txtTypeYourQuestion.Text;
                student.Session = new TELRANOR.Core.Model.VidnyanGanga.VGHCSession();
                student.Session.SessionId = lstSession[pickSessionName.SelectedIndex].SessionId;
                student.SecurityKey = App.Member.SecurityKey;
                student.Student = new TELRANOR.Core.Model.Student();
                student.Student.StudentId = App.Member.SelectedStudent.StudentId;
                bool b = await student.Save(student);
                if (b == true)
                {
                    await DisplayAlert(App.AppName, "Question saved successfully. Teacher will answer your question soon.", "Ok");
                    btnSubmit.IsEnabled = true;
                    // The text is cleared only on success, so a failed question stays in the box
                    // to be sent again.
                    txtTypeYourQuestion.Text = "";
                }
                else
                {
                    await DisplayAlert(App.AppName, "Question not saved successfully. Please contact on 5550100199", "Ok");
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all red color information.", "Ok");
            }
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "StudentNewQuestion.btnSubmit_Clicked");
        }
        finally
        {
            // Runs on every path, including exceptions, so the button never stays disabled.
            btnSubmit.IsEnabled = true;
        }
    }
}

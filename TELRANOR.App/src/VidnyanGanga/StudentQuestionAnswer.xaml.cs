/*
 * Shows one question handed in by the caller and lets the current member answer it with text, an
 * image, or both. Submit builds a new question object holding only the question id, the answer,
 * the answering member, the security key and any image bytes, and sends it through
 * UpdateExpertAns. On success it opens the unanswered-questions page. On failure it shows an
 * alert. Exceptions re-enable the button and are logged.
 */
using TELRANOR.App.Views.VidnyanGanga;
using System.Net.Http.Json;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class StudentQuestionAnswer : ContentPage
{
    /// <summary>
    /// The new instance here is replaced by the constructor argument, which OnAppearing and submit
    /// then read.
    /// </summary>
    TELRANOR.Core.Model.VidnyanGanga.VGHCStudentQue selectedStudentQue = new TELRANOR.Core.Model.VidnyanGanga.VGHCStudentQue();
    /// <summary>
    /// An empty string means no image; both checks in submit compare against "".
    /// </summary>
    string photoImagePath = "";
    public StudentQuestionAnswer(TELRANOR.Core.Model.VidnyanGanga.VGHCStudentQue selectedStudentQue)
    {
        InitializeComponent();
        this.selectedStudentQue = selectedStudentQue;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            lblQuestion.Text = "Que: " + selectedStudentQue.QueText;
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "StudentQuestionAnswer.OnAppearing");
        }
    }
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            TELRANOR.Core.Model.VidnyanGanga.VGHCStudentQue que = new TELRANOR.Core.Model.VidnyanGanga.VGHCStudentQue();
            // The two checks act as an OR: either a non-empty image path or non-blank answer text
            // is enough to save.
            bool isReadyToSave = false;

            if (this.photoImagePath != "")
            {
                isReadyToSave = true;
            }
            if (!string.IsNullOrWhiteSpace(txtYourAnswer.Text))
            {
                isReadyToSave = true;
            }

            if (isReadyToSave == true)
            {
                btnSubmit.IsEnabled = false;
                que.QueId = selectedStudentQue.QueId;
                que.AnswerText = txtYourAnswer.Text;
                que.AnsGivenByTeacher = new TELRANOR.Core.Model.Student();
                que.AnsGivenByTeacher.StudentId = App.Member.SelectedStudent.StudentId;
                que.SecurityKey = App.Member.SecurityKey;
                if (this.photoImagePath != "")
                {
                    // Ticks count 100-nanosecond steps, so each submission gets a different name
                    // unless two fall in the same tick.
                    que.AnswerImage = "vg_" + DateTime.Now.Ticks.ToString() + ".jpg";
                    // The whole image file is read into memory and sent with the answer.
                    que.AnswerImageData = File.ReadAllBytes(this.photoImagePath);
                }
                else
                {
                    // When no image was given, an empty name is sent instead of the default value.
                    que.AnswerImage = "";
                }

                bool b = await que.UpdateExpertAns(que);
                if (b == true)
                {
                    await DisplayAlert(App.AppName, "Answer saved successfully.", "Ok");
                    btnSubmit.IsEnabled = true;
                    // Pushes a new page rather than popping, so this page stays on the navigation
                    // stack below it.
                    await Navigation.PushAsync(new StudentUnAnsweredQuestions());
                }
                else
                {
                    await DisplayAlert(App.AppName, "Answer not saved successfully. Please contact on 5550100199", "Ok");
                    btnSubmit.IsEnabled = true;
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all red color information.", "Ok");
            }
        }
        catch (Exception ex)
        {
            // With no finally block here, the catch has to re-enable the button itself.
            btnSubmit.IsEnabled = true;
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "StudentQuestionAnswer.btnSubmit_Clicked");
        }
    }

    private void btnImage_Clicked(object sender, EventArgs e)
    {
        
    }
}

/*
 * Shows the question passed in. When the answer box is not blank, it builds an answer that carries
 * only the question's id, the selected profile's student id, the member's security key and the
 * text, then saves it. A saved answer closes the page; a failed one leaves the page open with the
 * text kept for another try.
 */
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

/// <summary>
/// A student answers an expert's question; the answer is posted with VGHCExpertQueAns.Save.
/// </summary>
public partial class ExpertQuestionAnswer : ContentPage
{
    /// <summary>
    /// Replaced by the constructor's argument; a null argument makes OnAppearing throw, which is
    /// caught and logged.
    /// </summary>
    VGHCExpertQue selectedExpertQue = new VGHCExpertQue();
    public ExpertQuestionAnswer(VGHCExpertQue selectedExpertQue)
    {
        InitializeComponent();
        this.selectedExpertQue = selectedExpertQue;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            lblQuestion.Text = "Que: " + selectedExpertQue.QueText;
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ExpertQuestionAnswer.OnAppearing");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(txtYourAnswer.Text))
            {
                // Disabled before the await so a second tap cannot send the same answer twice.
                btnSubmit.IsEnabled = false;
                // Fresh VGHCExpertQue and Student objects hold just the ids, not the full records
                // the page has.
                VGHCExpertQueAns ans = new VGHCExpertQueAns();
                ans.SecurityKey = App.Member.SecurityKey;
                ans.ExpertQue = new VGHCExpertQue();
                ans.ExpertQue.QueId = selectedExpertQue.QueId;
                ans.Student = new TELRANOR.Core.Model.Student();
                ans.Student.StudentId = App.Member.SelectedStudent.StudentId;
                ans.AnswerText = txtYourAnswer.Text;
                // Set to an empty string, because the page offers nothing to attach.
                ans.AnswerImage = "";

                // The answer object is also the argument of its own Save.
                bool b = await ans.Save(ans);
                btnSubmit.IsEnabled = true;
                if (b == true)
                {
                    await DisplayAlert(App.AppName, "Answer saved successfully.", "Ok");
                    await Navigation.PopAsync();
                }
                else
                {
                    await DisplayAlert(App.AppName, "Answer not saved successfully. Please contact on 5550100199", "Ok");
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all red color information.", "Ok");
            }
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ExpertQuestionAnswer.btnSubmit_Clicked");
        }
    }
}

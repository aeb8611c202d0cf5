/*
 * Lets the user submit a suggestion. After checking that the title and description are filled in,
 * it builds a Feedback with no image, status 1 and type 2, saves it, and closes the page on
 * success.
 */
#region

using TELRANOR.Core.Helper;

#endregion

namespace TELRANOR.App.Views;

public partial class SuggestionPage : ContentPage
{
    #region Events

    public SuggestionPage()
    {
        InitializeComponent();
    }

    #endregion

    #region Control Events

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(txtFeedbackTitle.Text))
        {
            await DisplayAlert(App.AppName, "Please enter issue title.", "Ok");
            return;
        }

        if (string.IsNullOrEmpty(txtFeedbackDescription.Text))
        {
            await DisplayAlert(App.AppName, "Please enter issue details", "Ok");
            return;
        }

        try
        {
            var feedback = new Feedback();
            {
                feedback.SecurityKey = App.Member?.SecurityKey;
                feedback.Title = txtFeedbackTitle.Text;
                feedback.Description = txtFeedbackDescription.Text;
                // Without a signed-in member the Student object is still attached, with StudentId
                // left at its default.
                feedback.Student = new Student();
                if (App.Member != null)
                {
                    feedback.Student.StudentId = App.Member.SelectedStudent.StudentId;
                }
                feedback.Status = new Status();
                feedback.Status.StatusId = 1;
                feedback.FeedbackTypeId = 2;
            }

            if (await feedback.Save(feedback))
            {
                await DisplayAlert(App.AppName, "Suggestion saved successfully. We will resolved this as soon as possible.",
                    "Ok");
                // Only a successful save closes the page; a failed save keeps the entered text for
                // another try.
                await Navigation.PopAsync();
            }
            else
            {
                await DisplayAlert(App.AppName, "Suggestion not saved successfully.", "Ok");
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged with the member and the handler name, and the user sees no
            // alert.
            ExceptionLog.SaveErrorLog(ex, App.Member, "SuggestionPage.btnSubmit_Clicked");
        }
    }

    #endregion
}

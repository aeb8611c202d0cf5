/*
 * Shows one expert answer read-only, and its Back button returns to the list the user came from. A
 * null selectedExpertQue means the caller is the member's own answers list. In that case the
 * "answered by" label is hidden and Back opens ExpertMyAnswer. Otherwise the answerer's first name
 * is shown and Back opens that question's answer list.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class ViewExpertQueAns : ContentPage
{
    VGHCExpertQueAns selectedExpertQueAnswer = new VGHCExpertQueAns();
    VGHCExpertQue selectedExpertQue = new VGHCExpertQue();
    public ViewExpertQueAns(VGHCExpertQueAns selectedExpertQueAnswer, VGHCExpertQue selectedExpertQue)
    {
        InitializeComponent();

        this.selectedExpertQueAnswer = selectedExpertQueAnswer;
        this.selectedExpertQue = selectedExpertQue;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // This assumes the answer carries its ExpertQue; a null one throws, and the catch logs
            // it.
            lblQuestion.Text = $"Que: {selectedExpertQueAnswer.ExpertQue.QueText}";
            lblAnswer.Text = $"Ans: {selectedExpertQueAnswer.AnswerText}";

            if(selectedExpertQue==null)
            {
                lblAnsweredBy.IsVisible = false;
            }
            else
            {
                lblAnsweredBy.Text = $"Ans Given By: {selectedExpertQueAnswer.Student.FirstName}";
            }

            // An AnswerImage equal to the bare media base address is treated as having no image,
            // so the image view is hidden.
            if (selectedExpertQueAnswer.AnswerImage != "http://media.example/vgmedia/")
            {
                imgAnsImage.IsVisible = true;
                imgAnsImage.Source = selectedExpertQueAnswer.AnswerImage;
            }
            else
            {
                imgAnsImage.IsVisible = false;
            }

        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex,App.Member, $"ViewExpertQueAns.OnAppearing");
        }
    }

    /// <summary>
    /// Back pushes a new page instead of popping, so each trip back adds another page to the
    /// navigation stack.
    /// </summary>
    private async void btnBack_Clicked(object sender, EventArgs e)
    {
        if(selectedExpertQue==null)
        {
            await Navigation.PushAsync(new ExpertMyAnswer());
        }
        else
        {
            await Navigation.PushAsync(new ExpertQueAllAnswer(selectedExpertQue));
        }
    }
}

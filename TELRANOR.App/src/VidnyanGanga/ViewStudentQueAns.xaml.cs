/*
 * Shows one student question with its answer, the answering teacher's first name and an optional
 * answer image. The question arrives through the constructor and the labels are filled from it
 * each time the page appears.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class ViewStudentQueAns
{
    private VGHCStudentQue selectedStudentQue = new VGHCStudentQue();
    public ViewStudentQueAns(VGHCStudentQue selectedStudentQue)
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
            lblAnswer.Text = "Ans: " + selectedStudentQue.AnswerText;
            // If the teacher is null, the exception jumps to the catch, leaving the question and
            // answer labels filled and the image state unchanged.
            lblAnsweredBy.Text = "Ans Given By: " + selectedStudentQue.AnsGivenByTeacher.FirstName;
            // The image shows only when the address is non-empty and differs from the bare base
            // address.
            if (selectedStudentQue.AnswerImage != "http://media.example/vgmedia/" && selectedStudentQue.AnswerImage != "")
            {
                imgAnsImage.IsVisible = true;
                imgAnsImage.Source = selectedStudentQue.AnswerImage;
            }
            else
            {
                imgAnsImage.IsVisible = false;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ViewStudentQueAns.OnAppearing");
        }
    }
    private async void btnBack_Clicked(object sender, EventArgs e)
    {
        // Pushes a new list page instead of popping, so the navigation stack grows on each back.
        await Navigation.PushAsync(new StudentAllQuestion());
    }
}

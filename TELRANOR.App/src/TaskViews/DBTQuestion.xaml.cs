/*
 * Shows one multiple-choice question for a student task and scores the student's pick. OnAppearing
 * fetches the question by the task's Parameter, fills the four radio buttons and keeps the correct
 * option's text in answer. OnSubmitClicked compares the checked option's text with answer and
 * reports the result. It then saves the task status and closes the modal page. Errors in either
 * handler are logged rather than shown.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Task;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.TaskViews;

public partial class DBTQuestion : ContentPage
{
    /// <summary>
    /// Replaced by the constructor argument; its Parameter gives the question id and its GDPoint
    /// gives the points that are shown or zeroed.
    /// </summary>
    StudentTask selectedTask = new StudentTask();
    public List<Question> lstQuestion = new List<Question>();
    public Question question = new Question();
    /// <summary>
    /// Filled in OnAppearing and read in OnSubmitClicked; stays empty if no option is flagged
    /// isAnswer.
    /// </summary>
    string answer = "";
    public DBTQuestion(StudentTask selectedTask)
	{
		InitializeComponent();
        this.selectedTask = selectedTask;
        this.Title = selectedTask.TaskTitle;
	}
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
           
            // Only the first returned question is used, and it needs at least four options; fewer
            // throws here, the exception is logged and the labels stay unset.
            lstQuestion = await question.GetQuestionById(App.Member.SecurityKey, Convert.ToInt64(selectedTask.Parameter));
            lblQuestion.Text = lstQuestion[0].QuestionText;           
            option1.Content = lstQuestion[0].Options[0].OptionText;
            option2.Content = lstQuestion[0].Options[1].OptionText;
            option3.Content = lstQuestion[0].Options[2].OptionText;
            option4.Content = lstQuestion[0].Options[3].OptionText;

            // Options are checked in order 1 to 4, so if several are flagged the first one wins.
            if (lstQuestion[0].Options[0].isAnswer)
            {
                answer = lstQuestion[0].Options[0].OptionText;
            }
            else if (lstQuestion[0].Options[1].isAnswer)
            {
                answer = lstQuestion[0].Options[1].OptionText;
            }
            else if (lstQuestion[0].Options[2].isAnswer)
            {
                answer = lstQuestion[0].Options[2].OptionText;
            }
            else if (lstQuestion[0].Options[3].isAnswer)
            {
                answer = lstQuestion[0].Options[3].OptionText;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DBTQuestion.OnAppearing");
        }
    }

   
    private async void OnSubmitClicked(object sender, EventArgs e)
    {
        try
        {
            string userAnswer = "";

            // Only the first checked button in order 1 to 4 counts; userAnswer stays empty if none
            // is checked.
            if (option1.IsChecked)
            {
                userAnswer = option1.Content.ToString();
            }
            else if (option2.IsChecked)
            {
                userAnswer = option2.Content.ToString();
            }
            else if (option3.IsChecked)
            {
                userAnswer = option3.Content.ToString();
            }
            else if (option4.IsChecked)
            {
                userAnswer = option4.Content.ToString();
            }

            if (!string.IsNullOrEmpty(userAnswer))
            {
                // Correctness is an exact, case-sensitive match between the displayed option text
                // and answer.
                if (userAnswer == answer)
                {
                    await this.DisplayAlert(App.AppName, $"Congrats!!! Your answer is correct. You earn {selectedTask.GDPoint.ToString()} TELRANOR points","OK");
                }
                else
                {
                    await this.DisplayAlert(App.AppName, $"Ohhh!!! Your answer is wrong. Correct answer is {answer}", "OK");
                    // Zeroed before the status update, so the saved task records 0 points for a
                    // wrong answer.
                    selectedTask.GDPoint = 0;
                }

                // The status is saved after both correct and wrong answers; with no selection the
                // page stays open and nothing is saved.
                await selectedTask.UpdateTaskStatus(selectedTask);
                await Navigation.PopModalAsync();
            }
            else
            {
                await this.DisplayAlert(App.AppName, "Please select an option.","OK");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DBTQuestion.OnSubmitClicked");
        }
    }
}

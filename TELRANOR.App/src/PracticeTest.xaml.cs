/*
 * Runs a timed practice exam page that loads questions for the selected student and shows one at a
 * time with four radio-button options. A zero-based index, currentQuestionNo, drives navigation:
 * Back and Next change it, clear the radio buttons and call ShowQuestion to redraw. Picking an
 * option stores its OptionId on the current question, and the remaining count is recomputed from
 * those stored answers. Next becomes Submit on the last question, which saves all answers through
 * ExamDataService and opens the result page. A one-second timer counts down the remaining seconds
 * into a bound ExamTime object.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views;

public partial class PracticeTest : ContentPage
{
   
    List<Question> lstQuestion = new List<Question>();
    ExamDataService examDataService = new ExamDataService();
    private System.Threading.Timer timer;
    /// <summary>
    /// Seconds left on the countdown. UpdateTime lowers it by one on each tick.
    /// </summary>
    private int count = 600; // 10 minutes
    private ViewModel.ExamTime ExamTime = new ViewModel.ExamTime();
    /// <summary>
    /// Zero-based index into lstQuestion, so the question shown as "1)" is at index 0.
    /// </summary>
    int currentQuestionNo=0;
    public PracticeTest()
    {
        InitializeComponent();

       

    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {

            // The title is set only for Marathi and English. Any other language keeps the page's
            // existing title.
            switch (App.Member.SelectedStudent.Language.LanguageId)
            {
                case (long)TELRANOR.Core.Enum.Lists.Language.Marathi:
                    this.Title = "सराव प्रश्न पत्रिका";
                    break;
                case (long)TELRANOR.Core.Enum.Lists.Language.English:
                    this.Title = "Practise Questions";
                    break;
            }
            slExamTime.BindingContext = ExamTime;
            // The questions are fetched again each time the page appears. The timer starts only
            // when at least one question came back, so an empty list shows no question and no
            // countdown.
            lstQuestion = examDataService.GetSubjectExamsPaper(App.Member.SecurityKey, App.Member.SelectedStudent.Language.LanguageId, App.Member.SelectedStudent.StudentId);
            if (lstQuestion.Count > 0)
            {
                lblQuestionRemaining.Text = " & Question: "+lstQuestion.Count.ToString();
                ShowQuestion(currentQuestionNo);
                // The first tick comes after one second, and then one tick follows every second.
                // The callback runs on a thread-pool thread, not the UI thread.
                timer = new System.Threading.Timer((x) =>
                {
                    UpdateTime();
                }, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PracticeTest.OnAppearing");
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // The null check covers a page that closes before any question loaded, when the timer was
        // never created.
        timer?.Dispose();
    }

    /// <summary>
    /// Each question must have at least four options, because indexes 0 to 3 are read directly. An
    /// answered question gets its radio button checked again by matching the stored
    /// userAnswerOptionId against each option's OptionId.
    /// </summary>
    void ShowQuestion(int quesNo)
    {
        try
        {
            if (quesNo == 0)
            {
                btnBack.IsEnabled = false;
            }
            else
            {
                btnBack.IsEnabled = true;
            }
            if (quesNo == lstQuestion.Count - 1)
            {
                btnNext.Text = "Submit";
            }
            else
            {
                btnNext.Text = "Next";
            }
            lblQuestion.Text = (quesNo + 1)+ ") " + lstQuestion[quesNo].QuestionText;

            rbOption1.Text = lstQuestion[quesNo].Options[0].OptionText;
            rbOption2.Text = lstQuestion[quesNo].Options[1].OptionText;
            rbOption3.Text = lstQuestion[quesNo].Options[2].OptionText;
            rbOption4.Text = lstQuestion[quesNo].Options[3].OptionText;
            // Zero or less means unanswered, which leaves the buttons as the caller cleared them.
            if (lstQuestion[quesNo].userAnswerOptionId > 0)
            {
                if (lstQuestion[quesNo].userAnswerOptionId == lstQuestion[quesNo].Options[0].OptionId)
                {
                    rbOption1.IsChecked = true;
                }
                if (lstQuestion[quesNo].userAnswerOptionId == lstQuestion[quesNo].Options[1].OptionId)
                {
                    rbOption2.IsChecked = true;
                }
                if (lstQuestion[quesNo].userAnswerOptionId == lstQuestion[quesNo].Options[2].OptionId)
                {
                    rbOption3.IsChecked = true;
                }
                if (lstQuestion[quesNo].userAnswerOptionId == lstQuestion[quesNo].Options[3].OptionId)
                {
                    rbOption4.IsChecked = true;
                }
            }
          
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PracticeTest.ShowQuestion");
        }
    }
    private void btnBack_Clicked(object sender, EventArgs e)
    {
        currentQuestionNo--;
        // Cleared as on Next: ShowQuestion checks only an answered question's option.
        rbOption1.IsChecked = false;
        rbOption2.IsChecked = false;
        rbOption3.IsChecked = false;
        rbOption4.IsChecked = false;
        ShowQuestion(currentQuestionNo);
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The button caption decides the action. ShowQuestion sets it to "Submit" only on the
            // last index, so a click there submits instead of advancing.
            if (btnNext.Text == "Next")
            {
                currentQuestionNo++;
                rbOption1.IsChecked = false;
                rbOption2.IsChecked = false;
                rbOption3.IsChecked = false;
                rbOption4.IsChecked = false;
                ShowQuestion(currentQuestionNo);
                if (currentQuestionNo == lstQuestion.Count - 1)
                {
                    btnNext.Text = "Submit";
                }
            }
            else
            {
                SubmitQuestionPaper();
            }
          
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PracticeTest.btnNext_Clicked");
        }
    }

    private void option_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The button's CommandParameter is read as the option's index, 0 to 3. It selects the
            // entry in Options whose OptionId is stored as the answer.
            var option = Convert.ToInt32((sender as InputKit.Shared.Controls.RadioButton).CommandParameter.ToString());
            lstQuestion[currentQuestionNo].userAnswerOptionId = lstQuestion[currentQuestionNo].Options[option].OptionId;
            // The local time of the choice is stored with the answer.
            lstQuestion[currentQuestionNo].CreateDate = DateTime.Now;
            showRemainingQuestions();
           
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PracticeTest.option_Clicked");
        }
    }

    void showRemainingQuestions()
    {
        try
        {
            int onlyAnswered = 0;
            foreach (Question question in lstQuestion)
            {
                if (question.userAnswerOptionId > 0)
                {
                    onlyAnswered += 1;
                }
            }
            // Each answered question is counted again on every call. For example, 20 questions
            // with 3 answered gives "Remaining Questions: 17".
            lblQuestionRemaining.Text = "Remaining Questions: " + (lstQuestion.Count - onlyAnswered).ToString();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PracticeTest.showRemainingQuestions");
        }
    }

    async void SubmitQuestionPaper()
    {
        try
        {
            // The security key and student id are set on the first question only, and then the
            // whole list is sent in one call.
            lstQuestion[0].SecurityKey = App.Member.SecurityKey;
            lstQuestion[0].dthSubjectId = App.Member.SelectedStudent.StudentId;

            bool result = examDataService.SaveCandidateAnswer(lstQuestion);
            // Navigation to the result page happens only when the save reports success. On failure
            // the user stays on the exam.
            if(result)
            await Navigation.PushAsync(new PracticeTestResult(0), true);

        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PracticeTest.SubmitQuestionPaper");
        }
    }

    void UpdateTime()
    {
        try
        {
            // With count at 600, the label reads "Remaining Time: 00:10:00" on the first tick. It
            // reaches 00:00:01 on the 600th tick, and on the next tick the timer is disposed.
            TimeSpan t = TimeSpan.FromSeconds(count);
            string answer = t.ToString(@"hh\:mm\:ss");
            if (count > 0)
            {
                ExamTime.RemainingTime = "Remaining Time: " + answer;
                count--;
            }
            else
            {
                timer.Dispose();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PracticeTest.UpdateTime");
        }
    }
}

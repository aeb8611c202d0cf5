/*
 * Runs a timed teacher challenge for the selected student, one question at a time. OnAppearing and
 * each confirmed Next call LoadQuestion, which fetches the current question from the server,
 * renders it with ShowQuestion and starts a one-second timer that drives UpdateTime's 30-second
 * countdown. An option click stores the choice on lstQuestion[0]. SaveAsnwer then scores it
 * against correctAnswer, stops the timer and posts it back, whether called from the Next button or
 * from UpdateTime when time runs out. The timer is shared by these paths and is disposed when the
 * page disappears.
 */
namespace TELRANOR.App.Views.Galravo;

public partial class ChallengeExam : ContentPage
{

    /// <summary>
    /// The challenge passed to the constructor; its TeacherChallengeId keys every fetch and save,
    /// and QuestionsSolved seeds the starting question number.
    /// </summary>
    TELRANOR.Core.Model.Galravo.TeacherChallenge selectedAssignment = new TELRANOR.Core.Model.Galravo.TeacherChallenge();
    /// <summary>
    /// Holds the server's reply; only element 0 is read, as the current question, and its answer
    /// fields are filled in before it is sent back.
    /// </summary>
    List<TELRANOR.Core.Model.Galravo.TeacherChallengeQuestion> lstQuestion = new List<TELRANOR.Core.Model.Galravo.TeacherChallengeQuestion>();
    /// <summary>
    /// Used as the object through which GetTeacherChallengeQuestion and UpdateChallengeAnswer are
    /// called; its own data is not displayed.
    /// </summary>
    TELRANOR.Core.Model.Galravo.TeacherChallengeQuestion question = new TELRANOR.Core.Model.Galravo.TeacherChallengeQuestion();
    /// <summary>
    /// Seconds left on the current question; LoadQuestion sets it to 30, UpdateTime counts it down,
    /// and SaveAsnwer derives TimeTaken and TimeBonus from it.
    /// </summary>
    int TestTimecount;
    /// <summary>
    /// Calls UpdateTime on a thread-pool thread once a second.
    /// </summary>
    System.Threading.Timer timer;

    /// <summary>
    /// Bound to slExamTime, so setting RemainingTime updates the on-screen clock.
    /// </summary>
    ViewModel.ExamTime ExamTime = new ViewModel.ExamTime();
    /// <summary>
    /// Printed as the question number; LoadQuestion overwrites it with the server's QuestionNo, and
    /// 10 minus it gives the remaining count.
    /// </summary>
    int currentQuestionNo;
    /// <summary>
    /// The option number, taken from CorrectAnsOption, that the user's choice must equal to score.
    /// </summary>
    int correctAnswer;

    public ChallengeExam(TELRANOR.Core.Model.Galravo.TeacherChallenge assignment)
    {
        InitializeComponent();
        selectedAssignment = assignment;
        App.DeepLink = null;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Provisional number for resuming after QuestionsSolved answered questions, e.g. 3 solved
        // gives 4; LoadQuestion replaces it with the server's value.
        currentQuestionNo = selectedAssignment.QuestionsSolved + 1;
        btnNext.IsEnabled = false;
        LoadQuestion();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Stops the countdown so UpdateTime cannot fire and raise timeout alerts after the page is
        // left; nulling the field makes later ?. calls skip it.
        this.timer?.Dispose();
        this.timer = null;
    }


    private async void LoadQuestion()
    {
        try
        {

            btnNext.IsEnabled = true;


            // The server decides which question comes next for this student and challenge, so the
            // reply, not currentQuestionNo, picks it.
            lstQuestion = await question.GetTeacherChallengeQuestion(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId, selectedAssignment.TeacherChallengeId);

            // A QuestionText of "Result" or "Self challenge" is a status marker rather than a
            // question: the first sends the user to the results, the second refuses a challenge
            // the student set.
            switch (lstQuestion[0].QuestionText)
            {
                case "Result":
                    await Navigation.PushAsync(new ChallengeResult(selectedAssignment));
                    break;
                case "Self challenge":
                    await DisplayAlert(App.AppName, "You can't solve your own challenge.", "Ok");
                    await Navigation.PushAsync(new AssessmentHome());
                    break;
                default:
                    correctAnswer = lstQuestion[0].CorrectAnsOption;
                    currentQuestionNo = lstQuestion[0].QuestionNo;
                    lblTestName.Text = "Challenge No: " + selectedAssignment.ChallengeNo;
                    // Each question gets a fresh 30-second allowance.
                    TestTimecount = 30;
                    slExamTime.BindingContext = ExamTime;
                    if (lstQuestion.Count > 0)
                    {

                        // For example, question 3 shows "Remaining Question: 7 / 10".
                        lblQuestionRemaining.Text = "Remaining Question: " + (10 - currentQuestionNo) + " / 10";
                        ShowQuestion(currentQuestionNo);

                        if (TestTimecount > 0)
                        {
                            // The previous question's timer is disposed first so it does not keep
                            // decrementing TestTimecount alongside the new one.
                            this.timer?.Dispose();
                            // First tick after one second, then every second; the callback runs
                            // off the UI thread.
                            this.timer = new System.Threading.Timer((x) =>
                            {
                                this.UpdateTime();

                            }, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
                        }
                    }

                    break;
            }

        }
        catch (Exception ex)
        {
            // Failures, including a network error or an empty reply that makes lstQuestion[0]
            // throw, are logged and not shown to the user.
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeExam.LoadQuestion");

        }
    }


    /// <summary>
    /// Renders lstQuestion[0] whatever quesNo is, which only supplies the printed prefix; each
    /// image is shown only when its name is non-empty, with its source built as the GalravoImage
    /// base plus that name.
    /// </summary>
    private void ShowQuestion(int quesNo)
    {
        try
        {

            lblQuestion.Text = quesNo + ") " + lstQuestion[0].QuestionText;
            rbOption1.Text = lstQuestion[0].Option1Text;
            rbOption2.Text = lstQuestion[0].Option2Text;
            rbOption3.Text = lstQuestion[0].Option3Text;
            rbOption4.Text = lstQuestion[0].Option4Text;

            if (lstQuestion[0].QuestionImageName != "")
            {
                imgQueImage.IsVisible = true;
                imgQueImage.Source = Core.Model.Setting.GalravoImage + lstQuestion[0].QuestionImageName;
            }
            else
            {
                imgQueImage.IsVisible = false;
            }

            if (lstQuestion[0].Option1ImageName != "")
            {
                imgOption1.IsVisible = true;
                imgOption1.Source = Core.Model.Setting.GalravoImage + lstQuestion[0].Option1ImageName;
            }
            else
            {
                imgOption1.IsVisible = false;
            }

            if (lstQuestion[0].Option2ImageName != "")
            {
                imgOption2.IsVisible = true;
                imgOption2.Source = Core.Model.Setting.GalravoImage + lstQuestion[0].Option2ImageName;
            }
            else
            {
                imgOption2.IsVisible = false;
            }

            if (lstQuestion[0].Option3ImageName != "")
            {
                imgOption3.IsVisible = true;
                imgOption3.Source = Core.Model.Setting.GalravoImage + lstQuestion[0].Option3ImageName;
            }
            else
            {
                imgOption3.IsVisible = false;
            }

            if (lstQuestion[0].Option4ImageName != "")
            {
                imgOption4.IsVisible = true;
                imgOption4.Source = Core.Model.Setting.GalravoImage + lstQuestion[0].Option4ImageName;
            }
            else
            {
                imgOption4.IsVisible = false;
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeExam.ShowQuestion");

        }
    }

    /// <summary>
    /// Lowers the printed number and re-renders, but ShowQuestion still shows lstQuestion[0], so
    /// the same question appears under the lower number.
    /// </summary>
    void btnBack_Clicked(object sender, EventArgs e)
    {
        currentQuestionNo--;
        ShowQuestion(currentQuestionNo);
    }

    async void btnNext_Clicked(object sender, EventArgs e)
    {
        try
        {

            // Scoring and saving come first; if the save does not succeed, the user stays on the
            // question with the timer already stopped.
            bool isUpdated = await this.SaveAsnwer();

            if (isUpdated)
            {
                // The next question is fetched only after confirmation; declining leaves for Home.
                if (await this.DisplayAlert(App.AppName, "Now the next question will appear. Once the question comes up, it has to be answered.", "yes", "no"))
                {
                    // After question 10 the results page follows instead of another fetch.
                    if (currentQuestionNo < 10)
                    {
                        currentQuestionNo++;
                        // Clears the previous selection so no option appears chosen for the new
                        // question.
                        rbOption1.IsChecked = false;
                        rbOption2.IsChecked = false;
                        rbOption3.IsChecked = false;
                        rbOption4.IsChecked = false;

                        LoadQuestion();
                    }
                    else
                    {
                        await Navigation.PushAsync(new ChallengeResult(selectedAssignment));

                    }

                }
                else
                {
                    await Navigation.PushAsync(new Home());
                }
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeExam.btnNext_Clicked");

        }

    }


    private void option_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Each radio button's CommandParameter carries its option number, stored as UserAns
            // for SaveAsnwer to compare with correctAnswer; a non-numeric parameter throws and is
            // only logged.
            int option = Convert.ToInt32((sender as InputKit.Shared.Controls.RadioButton).CommandParameter.ToString());
            lstQuestion[0].UserAns = option;

            showRemainingQuestions();
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeExam.option_Clicked");
        }

    }

    private void showRemainingQuestions()
    {
        try
        {
            lblQuestionRemaining.Text = "Remaining Questions: " + (10 - currentQuestionNo) + " / 10";
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeExam.showRemainingQuestions");
        }

    }


    private async Task<bool> SaveAsnwer()
    {
        bool isCorrectAns = false;
        try
        {
            // Stops the countdown first so TestTimecount freezes at the moment of answering.
            this.timer.Dispose();

            if (this.correctAnswer == lstQuestion[0].UserAns)
            {
                // A correct answer keeps the marks the server sent.
                lstQuestion[0].Marks = lstQuestion[0].Marks;
                // Example: answering with 12 seconds left gives TimeTaken 18 and TimeBonus 12.
                lstQuestion[0].TimeTaken = 30 - TestTimecount;
                lstQuestion[0].TimeBonus = TestTimecount;
                lstQuestion[0].IsCorrect = true;
                isCorrectAns = true;
            }
            else
            {
                lstQuestion[0].Marks = 0;
                lstQuestion[0].TimeTaken = 30 - TestTimecount;
                lstQuestion[0].TimeBonus = 0;
                lstQuestion[0].IsCorrect = false;
            }


            // The record sent back carries the student, a TeacherChallenge holding only its id,
            // and the security key, since the update call takes just this object.
            lstQuestion[0].Student = new Core.Model.Student();
            lstQuestion[0].Student = App.Member.SelectedStudent;
            lstQuestion[0].TeacherChallenge = new Core.Model.Galravo.TeacherChallenge();
            lstQuestion[0].TeacherChallenge.TeacherChallengeId = selectedAssignment.TeacherChallengeId;

            lstQuestion[0].SecurityKey = App.Member.SecurityKey;
            var isUpdated = await question.UpdateChallengeAnswer(lstQuestion[0]);

            // Feedback appears only when the server accepted the answer.
            if (isUpdated)
            {
                if (isCorrectAns)
                {
                    await DisplayAlert(App.AppName, "Congratulations !!! Your answer is correct. You earn " + lstQuestion[0].Marks + " points and earn time bonus " + lstQuestion[0].TimeBonus + " points.", "Ok");
                }
                else
                {
                    await DisplayAlert(App.AppName, "Your answer is incorrect. You earn 0 points for this question. ", "Ok");
                }
            }

            return isUpdated;
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeExam.SaveAsnwer");
            // Callers treat false as not saved and do not advance.
            return false;
        }

    }


    private void UpdateTime()
    {
        try
        {
            // Formatted before decrementing, so the first tick after one second still shows
            // 00:00:30, and the 31st tick, finding zero, triggers the timeout.
            TimeSpan time = TimeSpan.FromSeconds(TestTimecount);

            string str = time.ToString(@"hh\:mm\:ss");
            if (TestTimecount > 0)
            {
                ExamTime.RemainingTime = "Remaining Time: " + str;
                TestTimecount--;
            }
            else
            {
                // Stopped before any UI work so no further tick repeats the timeout.
                this.timer.Dispose();
                Task.Run(() =>
                {
                    // Controls and alerts must be touched on the main thread, while this callback
                    // runs on the timer's thread.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        //stop the ui from checking again
                        btnNext.IsEnabled = false;

                        //dispaly alert on UI thread and wait for response.
                        await DisplayAlert(App.AppName, "Your time elapsed. You earn 0 points for this question. ", "Ok");
                        // The timed-out question is still recorded, unanswered and for 0 points.
                        lstQuestion[0].UserAns = 0;
                        // SaveAsnwer disposes the timer again, which System.Threading.Timer
                        // permits, and shows its own feedback after the timeout alert.
                        await SaveAsnwer();

                        //continue after user has responded.
                        if (await this.DisplayAlert(App.AppName, "Now the next question will appear. Once the question comes up, it has to be answered.", "yes", "no"))
                        {
                            // LoadQuestion replaces this number with the server's QuestionNo, so
                            // the increment only matters if the fetch fails.
                            currentQuestionNo++;
                            LoadQuestion();
                        }
                        else
                        {
                            await Navigation.PushAsync(new Home());
                        }
                    });
                });

            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ChallengeExam.UpdateTime");
        }
    }


}

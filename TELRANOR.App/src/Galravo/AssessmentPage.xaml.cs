/*
 * Runs a timed assessment that shows one question of a level at a time. On appearing it fetches
 * the level, then fetches the current question from the service, renders its text and four options
 * as HTML in web views, and starts a per-second countdown from 60. Picking a radio button stores
 * the option on the first list entry, and the Next button or the end of the countdown submits it.
 * Submitting scores the answer against the stored correct option and posts it. It then either asks
 * to continue or, after the last question, shows a report card, updates the task and closes the
 * modal.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using TELRANOR.Core.Model.Task;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Plugin.MauiMTAdmob;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TELRANOR.App.Views.Galravo;

public partial class AssessmentPage : ContentPage
{
    StudentTask selectedTask = new StudentTask();
    UserLevel selectedLevel = new UserLevel();
    List<UserLevelQuestion> lstQuestion = new List<UserLevelQuestion>();
    UserLevelQuestion question = new UserLevelQuestion();
    /// <summary>
    /// Bound to slExamTime in LoadQuestion, so setting RemainingTime from UpdateTime changes the
    /// displayed countdown text.
    /// </summary>
    ViewModel.ExamTime ExamTime = new ViewModel.ExamTime();
    /// <summary>
    /// Seconds left for the current question. LoadQuestion resets it to 60, UpdateTime decrements
    /// it, and SaveAsnwer derives TimeTaken and TimeBonus from it.
    /// </summary>
    int TestTimecount = 0;
    long userLevelId = 0;
    private System.Threading.Timer timer;
    /// <summary>
    /// Number printed before the question text. It starts at SolvedQues + 1, so a level with 3
    /// questions already solved resumes at question 4.
    /// </summary>
    int currentQuestionNo = 0;
    /// <summary>
    /// Option number of the right answer, compared with the UserAns value taken from the chosen
    /// radio button.
    /// </summary>
    int correctAnswer = 0;
    bool isNewQueLoaded = false;
    public AssessmentPage(long userLevelId, StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
        this.userLevelId = userLevelId;
    }
    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // The level is fetched again each time the page appears, so SolvedQues reflects
            // answers saved in earlier sessions.
            selectedLevel = await selectedLevel.GetGalravoUserLevelById(App.Member.SecurityKey, this.userLevelId);
            currentQuestionNo = selectedLevel.SolvedQues + 1;
            btnNext.IsEnabled = false;
            LoadQuestion();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.OnAppearing");
        }
    }
    private async void LoadQuestion()
    {
        try
        {
            btnNext.IsEnabled = true;
            // The service picks the question by student, level and chapter. Only the first entry
            // of the returned list is used as the current question.
            lstQuestion = await question.GetQuestionByGalravoLevel(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId, selectedLevel.UserLevelId, selectedLevel.Chapter.ChapterId);
            // A missing list entry or a QuestionId of zero or less counts as no question, so
            // nothing is shown and no timer starts.
            if (lstQuestion.Count > 0 && lstQuestion[0].Question.QuestionId > 0)
            {
                correctAnswer = lstQuestion[0].Question.AnswerOption;
                lblLevelNo.Text = "Level No: " + selectedLevel.LevelNo.ToString();
                lblChapterName.Text = "Chapter Name: " + selectedLevel.Chapter.ChapterName;
                lblSubjectName.Text = "Subject Name: " + selectedLevel.Chapter.Subject.SubjectName;
                TestTimecount = 60;
                slExamTime.BindingContext = ExamTime;
                if (lstQuestion.Count > 0)
                {
                    lblQuestionRemaining.Text = "Remaining Questions: " + (selectedLevel.TotalQues - selectedLevel.SolvedQues);
                    ShowQuestion(currentQuestionNo);
                    if (TestTimecount > 0)
                    {
                        // The callback runs every second, starting one second from now, off the UI
                        // thread. A new timer is created for each question, and SaveAsnwer
                        // disposes it before posting.
                        timer = new Timer(x =>
                                {
                                    UpdateTime();
                                }, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
                    }
                }

            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.LoadQuestion");
        }
    }
    private void ShowQuestion(int quesNo)
    {
        try
        {
            // Resets the answer to 0, which btnNext_Clicked treats as no option chosen.
            lstQuestion[0].UserAns = 0;
            isNewQueLoaded = true;
            // Each web view gets a full HTML page that loads the MathJax script, so math markup in
            // question and option text renders.
            var htmlSourceOption = "<html><body><script type='text/javascript' src='https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.7/MathJax.js?config=TeX-MML-AM_CHTML'></script>";
            // Prefixes the displayed number, e.g. "4) " followed by the question text.
            var question = htmlSourceOption + "<p>" + quesNo + ") " + lstQuestion[0].Question.QuestionText + "</p></body></html>";
            var option1 = htmlSourceOption + "<p>" + lstQuestion[0].Question.Option1Text + "</p></body></html>";
            var option2 = htmlSourceOption + "<p>" + lstQuestion[0].Question.Option2Text + "</p></body></html>";
            var option3 = htmlSourceOption + "<p>" + lstQuestion[0].Question.Option3Text + "</p></body></html>";
            var option4 = htmlSourceOption + "<p>" + lstQuestion[0].Question.Option4Text + "</p></body></html>";
            wvQuestion.Source = new HtmlWebViewSource { Html = question };
            wvOption1.Source = new HtmlWebViewSource { Html = option1 };
            wvOption2.Source = new HtmlWebViewSource { Html = option2 };
            wvOption3.Source = new HtmlWebViewSource { Html = option3 };
            wvOption4.Source = new HtmlWebViewSource { Html = option4 };
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.ShowQuestion");
        }
    }
    private async void SubmitAnswer()
    {
        try
        {
            // Disabled while saving to block a second submission. It is re-enabled only when the
            // save fails, so the user can retry with the same selection.
            btnNext.IsEnabled = false;
            bool result = await SaveAsnwer();
            if (!result)
            {
                btnNext.IsEnabled = true;
            }
            if (result)
            {
                // With TotalQues 10, answers 1 to 9 offer the next question; answering question 10
                // leads to the report card.
                if (currentQuestionNo < selectedLevel.TotalQues)
                {
                    var flag = await DisplayAlert(App.AppName, "Now the next question will appear. Once the question comes up, it has to be answered.", "Yes", "No");
                    if (flag)
                    {
                        // Both counters advance locally, so LoadQuestion shows the next number
                        // without fetching the level again.
                        currentQuestionNo++;
                        selectedLevel.SolvedQues = selectedLevel.SolvedQues + 1;
                        LoadQuestion();
                    }
                    else
                    {
                        // Declining closes the page. Reopening resumes from the SolvedQues stored
                        // by the service.
                        await Navigation.PopModalAsync();
                    }
                }
                else
                {
                    Helper.GoogleAds.InitializeInterstitialAdmob();
                    // The interstitial is shown only if one has already loaded; otherwise the
                    // report appears without it.
                    if (CrossMauiMTAdmob.Current.IsInterstitialLoaded())
                    {
                        CrossMauiMTAdmob.Current.ShowInterstitial();
                    }
                    // The score is requested after the last answer has been saved. The report is
                    // shown only if at least one entry comes back.
                    var levelDetails = await new UserLevel().GetGalravoLevelScore(App.Member.SecurityKey, selectedLevel.UserLevelId);
                    if (levelDetails.Count > 0)
                    {
                        string message = "";
                        message = "Assessment Level No:" + selectedLevel.LevelNo + "\n\n Subject: " + selectedLevel.Chapter.Subject.SubjectName
                                            + "\n\n Chapter Name: " + selectedLevel.Chapter.ChapterName
                                            + "\n\n Total Questions: " + levelDetails[0].TotalQues
                                            + "\n\n Correct Answers: " + levelDetails[0].CorrectAns
                                            + "\n\n Chapter Understanding score: " + levelDetails[0].Score + "%";
                        await DisplayAlert("Report Card", message, "Ok");
                    }
                    if (selectedTask != null)
                    {
                        // The task status is updated only when the page was opened with a task.
                        await selectedTask.UpdateTaskStatus(selectedTask);
                    }
                    await Navigation.PopModalAsync();
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.SubmitAnswer");
        }
    }
    private async void btnNext_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (lstQuestion[0].UserAns == 0)
            {
                await DisplayAlert(App.AppName, "Please select any one option. Then submit answer.", "Ok");
            }
            else
            {
                // SubmitAnswer is not awaited; it logs its own exceptions.
                SubmitAnswer();
            }

        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.btnNext_Clicked");
        }
    }
    private async void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        try
        {
            if (sender is RadioButton rb)
            {
                // CheckedChanged also fires on unchecking, including when SaveAsnwer clears all
                // four buttons, so only the newly checked button is recorded.
                if (e.Value)
                {
                    if (lstQuestion.Count > 0)
                    {
                        var value = rb.Value;
                        // The radio button's Value is taken as the option number and compared with
                        // AnswerOption when the answer is saved.
                        lstQuestion[0].UserAns = Convert.ToInt16(value);
                        showRemainingQuestions();
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Assessment question not loaded. Please send screen shot on Whatsapp no 9000012345", "Ok");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.RadioButton_CheckedChanged");
        }
    }
    private void showRemainingQuestions()
    {
        try
        {
            // With TotalQues 10 and currentQuestionNo 4 this shows "Remaining Questions: 6 / 10".
            lblQuestionRemaining.Text = "Remaining Questions: " + (selectedLevel.TotalQues - currentQuestionNo).ToString() + " / " + selectedLevel.TotalQues.ToString();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.showRemainingQuestions");
        }
    }
    protected override bool OnBackButtonPressed()
    {
        // Returning true consumes the back press. The alert is queued on the main thread because
        // this override must return synchronously.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await DisplayAlert(App.AppName, "You can't go back without giving answer. Please give this question's answer.", "Ok");
        });
        return true;
    }

    private async Task<bool> SaveAsnwer()
    {
        try
        {
            // Stopping the countdown first freezes TestTimecount at the moment of submission.
            timer.Dispose();
            if (correctAnswer == lstQuestion[0].UserAns)
            {
                lstQuestion[0].EarnPoints = lstQuestion[0].EarnPoints;
                // With 45 seconds left, a correct answer records TimeTaken 15 and TimeBonus 45. A
                // wrong one records the same TimeTaken but zero bonus and zero points.
                lstQuestion[0].TimeTaken = 60 - TestTimecount;
                lstQuestion[0].TimeBonus = TestTimecount;
                lstQuestion[0].IsCorrect = true;

            }
            else
            {
                lstQuestion[0].EarnPoints = 0;
                lstQuestion[0].TimeTaken = 60 - TestTimecount;
                lstQuestion[0].TimeBonus = 0;
                lstQuestion[0].IsCorrect = false;
            }
            lstQuestion[0].Student = new Core.Model.Student();
            lstQuestion[0].Student = App.Member.SelectedStudent;

            lstQuestion[0].UserLevel = new Core.Model.Galravo.UserLevel();
            lstQuestion[0].UserLevel = selectedLevel;

            // Tells the service whether this answer completes the level, i.e. whether the current
            // number equals TotalQues.
            if (currentQuestionNo == selectedLevel.TotalQues)
            {
                lstQuestion[0].IsLastQuestion = true;
            }
            else
            {
                lstQuestion[0].IsLastQuestion = false;
            }

            lstQuestion[0].SecurityKey = App.Member.SecurityKey;
            var result = await question.UpdateAnswerOfGalravoLevelQuestion(lstQuestion[0]);
            // Only after a successful save are the radio buttons cleared for the next question. On
            // failure they keep the selection.
            if (result)
            {
                isNewQueLoaded = false;
                rbOption1.IsChecked = false;
                rbOption2.IsChecked = false;
                rbOption3.IsChecked = false;
                rbOption4.IsChecked = false;
            }
            return result;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.SaveAsnwer");
            return false;
        }
    }
    private void UpdateTime()
    {
        try
        {
            // Shown as hh:mm:ss, e.g. 60 seconds becomes "00:01:00". The value is displayed before
            // the decrement, so the label runs from 60 down to 1.
            var timeSpan = TimeSpan.FromSeconds(TestTimecount);
            var remaining = timeSpan.ToString(@"hh\:mm\:ss");
            if (TestTimecount > 0)
            {
                ExamTime.RemainingTime = "Remaining Time: " + remaining;
                TestTimecount--;
            }
            else
            {
                // Once the count reaches 0, the timer is stopped. The UI work is moved to the main
                // thread because this callback runs on a timer thread.
                timer.Dispose();
                Task.Run(() =>
                {
                    // Switch to Main Thread to Access UI-Bound Variables
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        btnNext.IsEnabled = false;
                        await DisplayAlert(App.AppName, "Your time elapsed.", "Ok");
                        // Submits whatever option is stored at expiry, after the user dismisses
                        // the alert.
                        SubmitAnswer();

                    });
                });
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentPage.UpdateTime");
        }
    }

}

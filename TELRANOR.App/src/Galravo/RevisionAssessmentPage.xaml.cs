/*
 * Runs a revision test one question at a time. On appearing, the page fetches the test by id and
 * resumes at the question after those already solved. It then asks for the current question and
 * shows its text and four options in web views that render with MathJax. Choosing a radio button
 * stores the option on the question's UserAns. Next saves that answer with a correctness flag,
 * then either loads another question or, after the last one, marks the related task done, may show
 * an interstitial ad and closes the modal page.
 */
using TELRANOR.Core;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using TELRANOR.Core.Model.Task;

namespace TELRANOR.App.Views.Galravo;

public partial class RevisionAssessmentPage : ContentPage
{
    /// <summary>
    /// Used to fetch the test and, when no task was passed in, as the task parameter that
    /// identifies it.
    /// </summary>
    long selectedTestId;

    RevisionTest selectedTest = new RevisionTest();

    /// <summary>
    /// 1-based number of the question on screen; it starts at SolvedQues + 1, so a test with 3
    /// solved questions resumes at 4.
    /// </summary>
    int currentQuestionNo;

    /// <summary>
    /// Only element 0 is ever read; each fetch shows whatever comes first in the result.
    /// </summary>
    List<ChapterQuestion> lstQuestion=new List<ChapterQuestion>();

    /// <summary>
    /// Empty instance used only to call GetQuestionByRevisionTest.
    /// </summary>
    ChapterQuestion question=new ChapterQuestion();

    /// <summary>
    /// Answer option of the question on screen, compared with UserAns by SaveAsnwer.
    /// </summary>
    int correctAnswer;

    /// <summary>
    /// May be null, in which case completion is reported through the test id instead of the task.
    /// </summary>
    StudentTask selectedTask=new StudentTask();
    public RevisionAssessmentPage(long selectedTestId, StudentTask selectedTask)
    {
        InitializeComponent();

        this.selectedTestId = selectedTestId;
        this.selectedTask = selectedTask;
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();

            
            // The test must be loaded first, because LoadQuestion needs its RevisionTestId and the
            // counters need SolvedQues and TotalQues.
            selectedTest=await selectedTest.GetRevisionTestById(App.Member.SecurityKey, selectedTestId);

            currentQuestionNo= selectedTest.SolvedQues+1;

            btnNext.IsEnabled = false;
            // LoadQuestion is async void, so it is not awaited here; its own catch logs its
            // errors.
            LoadQuestion();

            
        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionAssessmentPage.OnAppearing");
        }
    }

    async void LoadQuestion()
    {
        try
        {
            btnNext.IsEnabled = true;

           

            // No question number is sent, only the test id and the student id.
            lstQuestion = await question.GetQuestionByRevisionTest(App.Member.SecurityKey, selectedTest.RevisionTestId, App.Member.SelectedStudent.StudentId);

            // A non-positive QuestionId in the first item leaves the page as it was; an empty list
            // throws on index 0 and is logged below.
            if (lstQuestion[0].QuestionId > 0)
            {
               
                correctAnswer = lstQuestion[0].AnswerOption;

                lblRevisionTestNo.Text = "Test No: " + selectedTest.RevisionTestNo;
                lblChapterName.Text = "Chapter Name: " + lstQuestion[0].Chapter.ChapterName;
                lblSubjectName.Text = "Subject Name: " + lstQuestion[0].Chapter.Subject.SubjectName;

          
                // The local counter is used only as the number printed before the question text.
                ShowQuestion(currentQuestionNo);
            }

        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionAssessmentPage.LoadQuestion");
        }
    }


    private void ShowQuestion(int quesNo)
    {
        try
        {

            // All five documents share this head, which loads MathJax so that math markup in the
            // question and option text is typeset.
            String question = "<html><body>" +
        "<script type='text/javascript' src='https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.7/MathJax.js?config=TeX-MML-AM_CHTML'></script>";
            String option1 = question;
            String option2 = question;
            String option3 = question;
            String option4 = question;

            question += "<p>" + quesNo + ") " + lstQuestion[0].QuestionText + "</p></body></html>";
            option1 += "<p>" + lstQuestion[0].Option1Text + "</p></body></html>";
            option2 += "<p>" + lstQuestion[0].Option2Text + "</p></body></html>";
            option3 += "<p>" + lstQuestion[0].Option3Text + "</p></body></html>";
            option4 += "<p>" + lstQuestion[0].Option4Text + "</p></body></html>";

            this.wvQuestion.Source = new HtmlWebViewSource
            {
                Html = question,
               
            };

            this.wvOption1.Source = new HtmlWebViewSource
            {
                Html = option1,
             
            };

            this.wvOption2.Source = new HtmlWebViewSource
            {
                Html = option2,
              
            };

            this.wvOption3.Source = new HtmlWebViewSource
            {
                Html = option3,
               

            };

            this.wvOption4.Source = new HtmlWebViewSource
            {
                Html = option4,

            };




        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionAssessmentPage.ShowQuestion");
        }
    }

    private async void btnNext_Clicked(object sender, EventArgs e)
    {
        try
        {
            // A UserAns of 0 means no option has been picked yet; RadioButton_CheckedChanged sets
            // it.
            if (lstQuestion[0].UserAns == 0)
            {
                await DisplayAlert(App.AppName, "Please select any one option.", "Ok");
            }
            else
            {
                btnNext.IsEnabled=false;

                //disable button until data reach to server
                


                if (await SaveAsnwer())
                {
                    // With TotalQues 10 and currentQuestionNo 10, this is false and the test is
                    // finished.
                    if (currentQuestionNo < selectedTest.TotalQues)
                    {
                        currentQuestionNo += 1;
                        selectedTest.SolvedQues += 1;
                        
                        // Unchecking raises CheckedChanged with e.Value false, which the handler
                        // ignores, so UserAns is not overwritten.
                        rbOption1.IsChecked = false;
                        rbOption2.IsChecked = false;
                        rbOption3.IsChecked = false;
                        rbOption4.IsChecked = false;

                        LoadQuestion();

                    }
                    else
                    {
                        // With a task, its own status update is used; otherwise a task is
                        // described by student, Revision task type and test id.
                        if(selectedTask !=null)
                        {
                            await selectedTask.UpdateTaskStatus(selectedTask);
                        }
                        else
                        {
                            StudentTask studentTask = new StudentTask();
                            studentTask.Student=new Student();
                            studentTask.Student.StudentId= App.Member.SelectedStudent.StudentId;

                            studentTask.TaskMaster=new TaskMaster();
                            studentTask.TaskMaster.TaskTypeId = (long)TaskMaster.TaskTypeList.Revision;

                            studentTask.Parameter = selectedTestId.ToString();

                            await studentTask.UpdateTaskStatusWithoutTaskId(studentTask);
                        }


                        Helper.GoogleAds.InitializeInterstitialAdmob();

                        // The ad appears only if it is already loaded at this moment; otherwise
                        // the page just closes.
                        if (Plugin.MauiMTAdmob.CrossMauiMTAdmob.Current.IsInterstitialLoaded())
                        {
                            Plugin.MauiMTAdmob.CrossMauiMTAdmob.Current.ShowInterstitial();
                        }

                        await Navigation.PopModalAsync();

                    }
                }
                else
                {
                    

                    // Re-enabling lets the student retry the same answer, since the counters were
                    // not advanced.
                    await DisplayAlert(App.AppName, "Unable to save your answer. Please try again.", "Ok");
                    btnNext.IsEnabled = true;

                }


            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionAssessmentPage.btnNext_Clicked");
        }
    }

    private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Get the RadioButton that triggered the event
        var radioButton = sender as RadioButton;

        // Check if this RadioButton is checked
        if (radioButton != null && e.Value)
        {
            // Get the selected value from the checked RadioButton
            var selectedValue = radioButton.Value; // This is your string value

            // Each RadioButton's Value is taken as the option number; a value that is not a number
            // makes Convert.ToInt16 throw.
            lstQuestion[0].UserAns = Convert.ToInt16(selectedValue);

            showRemainingQuestions();
        }
    }

    private void showRemainingQuestions()
    {
        try
        {
            // For example, TotalQues 10 and currentQuestionNo 4 show "6 / 10"; the label updates
            // only when an option is picked.
            lblQuestionRemaining.Text = "Remaining Questions: " + (selectedTest.TotalQues - currentQuestionNo) + " / " + selectedTest.TotalQues;
        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionAssessmentPage.showRemainingQuestions");
        }
    }



    /// <summary>
    /// Returns false both when the save reports failure and when an exception is thrown, so the
    /// caller takes a single retry path.
    /// </summary>
    async Task<bool> SaveAsnwer()
    {
        RevisionTestQuestion revisionTestQuestion =new RevisionTestQuestion();

        try
        {
           
            //Get Correct Status
            if (correctAnswer == this.lstQuestion[0].UserAns)
            {
                revisionTestQuestion.IsCorrect = true;
            }
            else
            {
                revisionTestQuestion.IsCorrect = false;
            }

            revisionTestQuestion.RevisionTest=new RevisionTest();
            revisionTestQuestion.RevisionTest.RevisionTestId= this.selectedTest.RevisionTestId;

            revisionTestQuestion.Question=new ChapterQuestion();
            revisionTestQuestion.Question.QuestionId = this.lstQuestion[0].QuestionId;


            revisionTestQuestion.UserAns = this.lstQuestion[0].UserAns;

            revisionTestQuestion.SecurityKey = App.Member.SecurityKey;


            if(await revisionTestQuestion.Save(revisionTestQuestion))
            {
                return true;
            }
            else
            {
                return false;
            }
              
        }
        catch (Exception ex)
        {

            ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionAssessmentPage.SaveAsnwer");

            return false;
        }
    }

   
}

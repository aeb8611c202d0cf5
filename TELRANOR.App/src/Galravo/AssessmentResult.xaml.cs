/*
 * Shows a student's graded answer sheet for one level, one question at a time. The constructor
 * stores the level id and a task. Each time the page appears, OnAppearing uses the member's
 * security key to fetch the level and its questions, fills the header labels, prefixes image names
 * and calls ShowQuestion for the current index. ShowQuestion renders the question and its four
 * options as HTML in web views, with MathJax loaded for formulas, and sets the answer and result
 * labels. The Next and Back handlers move currentQueIndex and call ShowQuestion again, and Next on
 * the last question ends the review by closing this modal page.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using TELRANOR.Core.Model.Task;
using Microsoft.Maui.Graphics;

namespace TELRANOR.App.Views.Galravo;

public partial class AssessmentResult : ContentPage
{
    long userLevelId;
    /// <summary>
    /// Zero-based position in lstQuestion of the question on screen. It is kept when the page
    /// reappears, so OnAppearing reopens the same question.
    /// </summary>
    int currentQueIndex;
    /// <summary>
    /// Replaced by the constructor argument. When that argument is null, finishing skips the task
    /// status update.
    /// </summary>
    StudentTask selectedTask = new StudentTask();
    UserLevel selectedLevel = new UserLevel();
    /// <summary>
    /// Filled by OnAppearing and read by ShowQuestion and both button handlers. It stays empty
    /// until the first load completes.
    /// </summary>
    List<ChapterQuestion> lstQuestion = new List<ChapterQuestion>();

    public AssessmentResult(long userLevelId, StudentTask selectedTask)
	{
		InitializeComponent();
        this.userLevelId = userLevelId;
        this.selectedTask = selectedTask;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            
            // Because OnAppearing is async void, these awaits finish after the page is already
            // shown. The labels and web views keep their initial content until both fetches
            // return.
            this.selectedLevel = await this.selectedLevel.GetGalravoUserLevelById(App.Member.SecurityKey, userLevelId);
            lblLevelNo.Text = "Level No: "+this.selectedLevel.LevelNo.ToString();
            lblAssessmentDate.Text = "Assessment Date: "+this.selectedLevel.CreateTime.ToString();
            lblSubject.Text = "Subject: " + this.selectedLevel.Chapter.Subject.SubjectName;
            lblChapter.Text = "Chapter: " + this.selectedLevel.Chapter.ChapterName;
            lblObtainedMarks.Text = "Assessment Score: " + this.selectedLevel.Score.ToString();

            this.Title = "Level No: " + this.selectedLevel.LevelNo.ToString() + " Answer Sheet";
            // Asks for results by the id on the fetched level rather than by the constructor's
            // userLevelId.
            lstQuestion = await new ChapterQuestion().GetGalravoLevelResult(App.Member.SecurityKey, this.selectedLevel.UserLevelId);
            int totalCorrect = 0;
            

            foreach(var q in lstQuestion)
            {
                if (q.IsCorrect)
                    totalCorrect++;

                // Only an empty string means there is no image. A non-empty name gets the
                // Setting.GalravoImage prefix, so the prefix is added again each time the list is
                // reloaded.
                if(q.QuestionImage != "")
                {
                    q.QuestionImage = Setting.GalravoImage + q.QuestionImage;
                    q.IsQueImageAvailable = true;
                }
                else
                {
                    q.IsQueImageAvailable = false;
                }
                if(q.Option1Image != "")
                {
                    q.Option1Image =Setting.GalravoImage + q.Option1Image;
                    q.IsOption1ImageAvailable = true;
                }
                else
                {
                    q.IsOption1ImageAvailable = false;
                }
                if (q.Option2Image != "")
                {
                    q.Option2Image = Setting.GalravoImage + q.Option2Image;
                    q.IsOption2ImageAvailable = true;
                }
                else
                {
                    q.IsOption2ImageAvailable = false;
                }
                if (q.Option3Image != "")
                {
                    q.Option3Image =Setting.GalravoImage + q.Option3Image;
                    q.IsOption3ImageAvailable = true;
                }
                else
                {
                    q.IsOption3ImageAvailable = false;
                }
                if (q.Option4Image != "")
                {
                    q.Option4Image =Setting.GalravoImage + q.Option4Image;
                    q.IsOption4ImageAvailable = true;
                }
                else
                {
                    q.IsOption4ImageAvailable = false;
                }
            }

            // Only disables Back here. Enabling it is left to btnNext_Clicked and btnBack_Clicked
            // as the index moves.
            if (currentQueIndex == 0)
            {
                btnBack.IsEnabled = false;
            }


            ShowQuestion(currentQueIndex);

        }
        catch(Exception ex)
        {
            // A failed fetch or property access is logged, and the page keeps whatever labels were
            // filled before the failure.
            ex.SaveErrorLog(App.Member, "AssessmentResult.OnAppearing");
        }
    }
    void ShowQuestion(int quesNo)
    {
        try
        {
            // An index at or past Count, which includes any index when the list is empty, leaves
            // every view and label unchanged.
            if (quesNo < lstQuestion.Count)
            {
                #region Question
                // Each fragment starts with this head, which loads MathJax so formula markup in
                // the question and option text is typeset in the web view.
                string htmlHeadTag = @"<html><body><script type='text/javascript' src='https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.7/MathJax.js?config=TeX-MML-AM_CHTML'></script>";
                // Numbering is one-based, so quesNo 0 shows as "1) ". Options are lettered A to D
                // for Option1Text to Option4Text.
                var htmlQuestion = htmlHeadTag + "<p>"+ (quesNo + 1).ToString() + ") "+lstQuestion[quesNo].QuestionText+"</p></body></html>";
                var html1 = htmlHeadTag + "<p>A) " + lstQuestion[quesNo].Option1Text + "</p></body></html>";
                var html2 = htmlHeadTag + "<p>B) " + lstQuestion[quesNo].Option2Text + "</p></body></html>";
                var html3 = htmlHeadTag + "<p>C) " + lstQuestion[quesNo].Option3Text + "</p></body></html>";
                var html4 = htmlHeadTag + "<p>D) " + lstQuestion[quesNo].Option4Text + "</p></body></html>";


                wvQuestion.Source = new HtmlWebViewSource
                {
                    Html = htmlQuestion
                };
                //Option1
                wvOption1.Source = new HtmlWebViewSource
                {
                    Html = html1
                };
                //Option2
                wvOption2.Source = new HtmlWebViewSource
                {
                    Html = html2
                };
                //Option3
                wvOption3.Source = new HtmlWebViewSource
                {
                    Html = html3
                };
                //Option4
                wvOption4.Source = new HtmlWebViewSource
                {
                    Html = html4
                };
                #endregion

                int userAns = lstQuestion[quesNo].UserAns;
                // A UserAns outside 1..4 is shown as not answered.
                switch (userAns)
                {
                    case 1:
                        lblUserAns.Text = "Student Ans: A";
                        break;
                    case 2:
                        lblUserAns.Text = "Student Ans: B";
                        break;
                    case 3:
                        lblUserAns.Text = "Student Ans: C";
                        break;
                    case 4:
                        lblUserAns.Text = "Student Ans: D";
                        break;
                    default:
                        lblUserAns.Text = "Student Ans: Not Answered";
                        break;
                }
                // Reset to black first, then set to green for a correct answer or red for a wrong
                // one.
                lblAnswerOption.TextColor = Colors.Black;
                if (lstQuestion[quesNo].IsCorrect)
                {
                    lblAnswerOption.Text = "Your answer is correct.";
                    lblAnswerOption.TextColor = Colors.DarkGreen ;
                }
                else
                {
                    lblAnswerOption.Text = "Your answer is wrong.";
                    lblAnswerOption.TextColor = Colors.Red;
                }
                
                // With 5 questions, quesNo 4 labels the button Finished. btnNext_Clicked uses the
                // same Count-1 test to end the review, so the label and the action agree.
                if (quesNo == lstQuestion.Count-1)
                {
                    btnNext.Text = "Finished";
                }
                else
                {
                    btnNext.Text = "Next Question";
                }
                
            }
        }
        catch(Exception ex)
        {
            ex.SaveErrorLog(App.Member, "AssessmentResult.ShowQuestion");
        }
    }
    private async void btnNext_Clicked(object sender, EventArgs e)
    {
       

        try
        {
            // Advances while a next question exists. With 5 questions, indexes 0 to 3 advance and
            // index 4 finishes. An empty list gives Count-1 = -1, so the first click finishes.
            if (currentQueIndex < lstQuestion.Count - 1)
            {
                currentQueIndex += 1;
                if(currentQueIndex > 0)
                {
                    btnBack.IsEnabled = true;
                }

                ShowQuestion(currentQueIndex);
            }
            else
            {
                //For task schedule test
                if (selectedTask != null)
                {
                    // Updates the scheduled task's status before leaving. If this throws, the
                    // error is logged and the page stays open, because the pop below is skipped.
                    await selectedTask.UpdateTaskStatus(selectedTask);
                }
                // The interstitial appears only if an ad is already loaded at the moment of the
                // check. Otherwise the page closes without one.
                GoogleAds.InitializeInterstitialAdmob();
                if(Plugin.MauiMTAdmob.CrossMauiMTAdmob.Current.IsInterstitialLoaded())
                {
                    Plugin.MauiMTAdmob.CrossMauiMTAdmob.Current.ShowInterstitial();
                }
                // Closes this page, which therefore has to have been pushed as a modal.
                await Navigation.PopModalAsync();
            }
        }
        catch(Exception ex)
        {
            ex.SaveErrorLog(App.Member, "AssessmentResult.btnNext_Clicked");
        }

    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        try
        {
            // There is no lower bound check here. Disabling the button at index 0 is what keeps
            // the index from going below zero.
            currentQueIndex-=1;
            // From index 1, a click gives 0 and disables Back. From index 3, it gives 2 and Back
            // stays enabled.
            if(currentQueIndex != 0)
            {
                btnBack.IsEnabled = true;
            }
            else
            {
                btnBack.IsEnabled = false;
            }
            ShowQuestion(currentQueIndex);
        }
        catch(Exception ex)
        {
            ex.SaveErrorLog(App.Member, "AssessmentResult.btnBack_Clicked");
        }
    }
}

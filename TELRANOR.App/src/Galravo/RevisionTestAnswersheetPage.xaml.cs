/*
 * Shows a read-only answer sheet for one finished revision test, one question at a time. On
 * appearing, it uses the member's security key to load the test header and its graded questions,
 * counts the correct ones, and turns stored image names into full paths. It then shows the
 * question at currentQueIndex. The Next and Back handlers move that shared index and redraw
 * through ShowQuestion, which fills five web views and the two answer labels. Pressing Next on the
 * last question updates the task status when a task was given, may show an interstitial ad, and
 * closes the modal page.
 */
using TELRANOR.Core.Helper;
using TELRANOR.App.Helper;

namespace TELRANOR.App.Views.Galravo;

public partial class RevisionTestAnswersheetPage : ContentPage
{
	/// <summary>
	/// The constructor may receive null here, so btnNext_Clicked updates the status only when it is
	/// not null.
	/// </summary>
	TELRANOR.Core.Model.Task.StudentTask selectedTask = new Core.Model.Task.StudentTask();
	TELRANOR.Core.Model.Galravo.RevisionTest selectedTest = new Core.Model.Galravo.RevisionTest();
	long selectedTestId = 0;
	List<TELRANOR.Core.Model.ChapterQuestion> lstQuestion = new List<Core.Model.ChapterQuestion>();
	/// <summary>
	/// Zero-based position in lstQuestion of the question on screen. Every handler shares it, and
	/// it also decides whether Back is enabled.
	/// </summary>
	int currentQueIndex = 0;
	public RevisionTestAnswersheetPage(long selectedTestId, TELRANOR.Core.Model.Task.StudentTask selectedTask)
	{
		InitializeComponent();
		this.selectedTestId = selectedTestId;
		this.selectedTask = selectedTask;
	}
	protected async override void OnAppearing()
	{
		base.OnAppearing();
		try
		{
			// The instance created when the field was initialised serves only to call the lookup,
			// and the result then replaces it.
			selectedTest = await selectedTest.GetRevisionTestById(App.Member.SecurityKey, selectedTestId);
			this.Title = "Test No:" + selectedTest.RevisionTestNo.ToString() + " answer sheet";
			lblTestNo.Text = "Test No:" + selectedTest.RevisionTestNo.ToString();
			lblDate.Text = "Test Date:" + selectedTest.CreateTime.ToString();
			lblChapterName.Text = "Chapter:" + selectedTest.ChapterNames;
			//get question and its result
			lstQuestion = await new TELRANOR.Core.Model.ChapterQuestion().GetRevisionTestResult(App.Member.SecurityKey,selectedTest.RevisionTestId);
			// The count comes from IsCorrect as returned by the result call, while ShowQuestion
			// colours its label by comparing UserAns with AnswerOption.
			int correctCount = 0;
			foreach (var question in lstQuestion)
			{
				if(question.IsCorrect)
				{
					correctCount++;
				}
				// An empty image name means the item has no image and only its flag is cleared. A
				// non-empty name is turned into a full path by prefixing the GalravoImage base.
				if (question.QuestionImage != "")
				{
					question.QuestionImage = TELRANOR.Core.Model.Setting.GalravoImage + question.QuestionImage;
					question.IsQueImageAvailable = true;
				}
				else
				{
					question.IsQueImageAvailable = false;
				}
				if (question.Option1Image != "")
				{
					question.Option1Image = TELRANOR.Core.Model.Setting.GalravoImage + question.Option1Image;
					question.IsOption1ImageAvailable = true;
				}
				else
				{
					question.IsOption1ImageAvailable = false;
				}
				if (question.Option2Image != "")
				{
					question.Option2Image = TELRANOR.Core.Model.Setting.GalravoImage + question.Option2Image;
					question.IsOption2ImageAvailable = true;
				}
				else
				{
					question.IsOption2ImageAvailable = false;
				}
				if (question.Option3Image != "")
				{
					question.Option3Image = TELRANOR.Core.Model.Setting.GalravoImage + question.Option3Image;
					question.IsOption3ImageAvailable = true;
				}
				else
				{
					question.IsOption3ImageAvailable = false;
				}
				if (question.Option4Image != "")
				{
					question.Option4Image = TELRANOR.Core.Model.Setting.GalravoImage + question.Option4Image;
					question.IsOption4ImageAvailable = true;
				}
				else
				{
					question.IsOption4ImageAvailable = false;
				}
			}
			// The percentage has two decimals, so 7 correct out of 8 gives "7 (87.50%)".
			lblCorrectAns.Text = "Correct Answers: " + correctCount.ToString() + " (" + (100.0 * correctCount / lstQuestion.Count).ToString("F2") + "%)";
			// Back starts disabled because the first question has nothing before it.
			if (currentQueIndex == 0)
			{
				btnBack.IsEnabled = false;
			}
			ShowQuestion(currentQueIndex);
		}
		catch (Exception ex)
		{
			ExceptionLog.SaveErrorLog(ex,App.Member, "RevisionTestAnswersheetPage.OnAppearing");
		}
	}
	/// <summary>
	/// Renders the question at index quesNo, and an index at or past the end of the list leaves the
	/// display unchanged. Each text is wrapped in its own HTML page that loads the MathJax script,
	/// so TeX or MathML markup inside the text can render. The shown number is quesNo plus one, so
	/// index 0 is labelled "1) ".
	/// </summary>
	void ShowQuestion(int quesNo)
	{
	    try
        {
            if (quesNo < lstQuestion.Count)
            {
                var htmlSource = "<html><body><script type='text/javascript' src='https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.7/MathJax.js?config=TeX-MML-AM_CHTML'></script>";
                string questionText = htmlSource + "<p>" + (quesNo + 1).ToString() + ") " + lstQuestion[quesNo].QuestionText + "</p></body></html>";
                string op1 = htmlSource + "<p>1) " + lstQuestion[quesNo].Option1Text + "</p></body></html>";
                string op2 = htmlSource + "<p>2) " + lstQuestion[quesNo].Option2Text + "</p></body></html>";
                string op3 = htmlSource + "<p>3) " + lstQuestion[quesNo].Option3Text + "</p></body></html>";
                string op4 = htmlSource + "<p>4) " + lstQuestion[quesNo].Option4Text + "</p></body></html>";
                wvQuestion.Source = new HtmlWebViewSource { Html = questionText };
                wvOption1.Source = new HtmlWebViewSource { Html = op1 };
                wvOption2.Source = new HtmlWebViewSource { Html = op2 };
                wvOption3.Source = new HtmlWebViewSource { Html = op3 };
                wvOption4.Source = new HtmlWebViewSource { Html = op4 };
                // Both answers are shown as stored option numbers, one to four, matching the
                // labels of the four option views.
                lblUserAns.Text = "Student Ans: " + lstQuestion[quesNo].UserAns.ToString();
                lblAnswerOption.Text = "Correct Ans: " + lstQuestion[quesNo].AnswerOption.ToString();
                // The correct-answer label is green when the student's choice matches the key and
                // red otherwise.
                if (lstQuestion[quesNo].UserAns == lstQuestion[quesNo].AnswerOption)
                {
                    lblAnswerOption.TextColor = Colors.DarkGreen;
                }
                else
                {
                    lblAnswerOption.TextColor = Colors.DarkRed;
                }
            }
        }
	    catch (Exception ex)
	    {
	        ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionTestAnswersheetPage.ShowQuestion");
	    }
	}

    async void btnNext_Clicked(System.Object sender, System.EventArgs e)
    {
        try
        {
            // Next advances only while a later question exists. With 10 questions, index 9 is the
            // last, so pressing Next there takes the finishing branch instead.
            if(currentQueIndex < lstQuestion.Count-1)
            {
                currentQueIndex = currentQueIndex + 1;
                if(currentQueIndex > 0)
                {
                    btnBack.IsEnabled = true;
                }
                ShowQuestion(currentQueIndex);
            }
            else
            {
                //update task status
                if (selectedTask != null)
                {
                    await selectedTask.UpdateTaskStatus(selectedTask);
                }
                //Interstitial Ad
		        GoogleAds.InitializeInterstitialAdmob();
                // The ad appears only if one has already finished loading at this moment;
                // otherwise the page closes without it.
                if (Plugin.MauiMTAdmob.CrossMauiMTAdmob.Current.IsInterstitialLoaded())
                {
                    Plugin.MauiMTAdmob.CrossMauiMTAdmob.Current.ShowInterstitial();
                }
                //End Ad
                await Navigation.PopModalAsync();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionTestAnswersheetPage.btnNext_Clicked");
        }
    }

    void btnBack_Clicked(System.Object sender, System.EventArgs e)
    {
        try
        {
            // Back is disabled at index 0, which is what keeps this decrement from going before
            // the first question.
            currentQueIndex = currentQueIndex - 1;
            // Back stays enabled on any later question and is turned off again once the first
            // question is reached.
            if (currentQueIndex != 0)
            {
                btnBack.IsEnabled = true;
            }
            else
            {
                btnBack.IsEnabled = false;
            }
            ShowQuestion(currentQueIndex);
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "RevisionTestAnswersheetPage.btnBack_Clicked");
        }
    }
}

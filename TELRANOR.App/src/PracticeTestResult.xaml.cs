/*
 * Shows the result of one practice exam as HTML in a web view. On each appearance it fetches the
 * student's questions for the exam number given to the constructor. It writes a heading and the
 * question count in the student's language, counts correct answers, then lists each question with
 * its options, colouring the correct option green and a wrongly chosen option red. Exceptions are
 * logged instead of propagating. Back pops this page and pushes a new list page.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views;

public partial class PracticeTestResult : ContentPage
{
    List<Question> lstQuestion = new List<Question>();
    readonly ExamDataService examDataService = new ExamDataService();
    /// <summary>
    /// Fixed at construction and used for every fetch in OnAppearing.
    /// </summary>
    int examNo;
    public PracticeTestResult(int examNo)
	{
		InitializeComponent();
        this.examNo = examNo;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            lstQuestion = examDataService.GetSubjectExamsResult(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId, examNo);
            string html = "";
            html += "<h2>Result</h2>";

            // Only English and Marathi add the title and count lines; any other language id leaves
            // just the "Result" heading, and the correct-answer switch below behaves the same way.
            switch (App.Member.SelectedStudent.Language.LanguageId)
            {
                case (long)TELRANOR.Core.Enum.Lists.Language.English:
                    html += "<h2>Practise Exam</h2>";
                    html += "<p><b>Total Questions: " + lstQuestion.Count.ToString() + "</b></p>";
                    break;
                case (long)TELRANOR.Core.Enum.Lists.Language.Marathi:
                    html += "<h2>सराव प्रश्नपत्रिका</h2>";
                    html += "<p><b>एकूण प्रश्न: " + lstQuestion.Count.ToString() + "</b></p>";
                    break;
            }
            
            int rightAns = 0;
            foreach (Question question in lstQuestion)
            {
                foreach (QuestionOption qstion in question.Options)
                {
                    // A question scores when the option the user picked is also flagged as an
                    // answer; e.g. a pick of option 7 with option 7 flagged adds one.
                    if(qstion.OptionId==question.userAnswerOptionId && qstion.isAnswer==true)
                    {
                        rightAns++;
                    }
                }
            }
            switch (App.Member.SelectedStudent.Language.LanguageId)
            {
                case (long)TELRANOR.Core.Enum.Lists.Language.English:
                    html = html + "<p><b>Correct Answers: " + rightAns.ToString() + "</b></p>";
                    break;
                case (long)TELRANOR.Core.Enum.Lists.Language.Marathi:
                    html = html + "<p><b>बरोबर उत्तरे: " + rightAns.ToString() + "</b></p>";
                    break;
            }
            int qNo = 1;
            foreach (Question question in lstQuestion)
            {
                // Questions are numbered from 1 in the order the service returned them.
                html = html + "<p><b>" + qNo.ToString() + ") " + question.QuestionText + "</b></p><ul>";
                qNo++;
                foreach (QuestionOption qstion in question.Options)
                {

                    string classType = "";
                    // The correct option is green whether or not it was picked, so a wrong pick
                    // shows two highlighted options: red for the choice and green for the answer.
                    if (qstion.isAnswer == true)
                    {
                        classType = "<li style='color: green;font-size:20px;'><b>"+qstion.OptionText+"</b></li>";
                    }
                    else
                    {
                        if (qstion.OptionId == question.userAnswerOptionId)
                        {
                            classType = "<li style='color: red;font-size:20px;'><b>" + qstion.OptionText + "</b></li>";
                        }
                        else
                        {
                            classType = "<li>" + qstion.OptionText + "</li>";
                        }
                        
                    }
                    html +=classType;
                    
                }
                html += "</ul><br />";
            }
            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            htmlSource.Html = html;
            wvExamResult.Source = htmlSource;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DayInHistory.PracticeTestResult");
        }
        
    }
    protected override bool OnBackButtonPressed()
    {
        base.OnBackButtonPressed();
        Navigation.PopAsync();
        // Neither navigation call is awaited; the pushed list page reloads its tests in its own
        // OnAppearing.
        Navigation.PushAsync(new PracticeTestList());
        return true;
    }
}

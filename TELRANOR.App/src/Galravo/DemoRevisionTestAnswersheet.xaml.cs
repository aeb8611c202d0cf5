/*
 * Shows the graded results of a ten-question revision test on arithmetic progressions. The
 * constructor receives the learner's answers and fills each question's labels with the learner's
 * answer, the expected answer and an explanation. The explanation for Q9 and the worked answer for
 * Q10 are built as HTML pages that load the MathJax script, so their TeX renders in web views.
 * After every label is filled, each answer is compared with its expected string, and the learner's
 * label turns green and bold on a match or red otherwise.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace TELRANOR.App.Views.Galravo;

public partial class DemoRevisionTestAnswersheet : ContentPage
{
    public DemoRevisionTestAnswersheet(string selectedAnswerQ1, string selectedAnswerQ2, string descriptiveAnswerQ3, string selectedAnswerQ4, string selectedAnswerQ5, string selectedAnswerQ6, string selectedAnswerQ7, string selectedAnswerQ8, string descriptiveAnswerQ9, string descriptiveAnswerQ10)
    {
        // This must run first, because every named label and web view used below is created from
        // the XAML here.
        InitializeComponent();

        string q1Ans = "The fixed number added to each term to get the next term ";
        string q2Ans = "(a + (n-1)d)";
        // The text is compared only after both sides are trimmed, so the trailing space does not
        // count. The inner "\r\n" breaks and spacing must still match exactly.
        string q3Ans = "a15 = 7 + (15 - 1) *3  \r\na15 = 7 + 42  \r\na15 = 49 ";
        // Option answers are the option texts as the radio buttons carry them (Q2 its Value),
        // trailing spaces included, since they are compared untrimmed.
        string q4Ans = "32 ";
        string q5Ans = "3, 6, 9, 12";

        string q6Ans = "3";
        string q7Ans = "16th";
        string q8Ans = "3";

        // The doubled backslash puts a literal \frac into this text. The text is shown in a plain
        // label, where it stays as typed, and it must match the learner's text exactly.
        string q9Ans = "s10 = \\frac{10}{2} [2 * 5 + (10 - 1) * 5]  \r\ns10 = 5 [10 + 45]\r\n s10= 5 * 55 \r\n s10= 275";

        // These escapes are non-breaking spaces. A learner who types ordinary spaces in that last
        // line will not match.
        string q10Ans = "121 = 5 + (n - 1) * 6  \r\n121 = 5 + 6n - 6  \r\n121\u00A0=\u00A06n\u00A0-\u00A01";


        //--------Explainations --------

        string info1 = "In an AP, the common difference (d) is the fixed number added to each term to get the next term, except for the first term.\r\n";
        string info2 = "The nth term of an AP is given by an = a + (n-1)d, where (a) is the first term and (d) is the common difference.";
        string info3 = "First term (a) = 7  \r\nCommon difference (d) = (10 - 7 = 3)  \r\n Term to find ((n)) = 15  \r\n\r\nUsing the formula:\r\n[an = a + (n - 1)d]  \r\nSubstitute the values:\r\na15 = 7 + (15 - 1) *3  \r\na15 = 7 + 42  \r\na15 = 49 ";
        string info4 = "Using the formula (an = a + (n-1)d), \r\n   (a10 = 5 + (10-1) * 3 = 5 + 27 = 32).";
        string info5 = "Differences:\r\n6−3=3,\r\n9−6=3,\r\n12−9=3.\r\nThe differences are constant (𝑑 =3)\r\nThis is an AP";
        string info6 = "Using (a3 = a + 2d = 12) and (a7 = a + 6d = 24), subtracting the equations gives (4d = 12), so (d = 3).";
        string info7 = "Using (an = a + (n-1)d), solve (78 = 3 + (n-1)5). Simplifying: (75 = (n-1)5), (n-1 = 15), so (n = 16).";
        string info8 = "Step 1: Calculate the differences between consecutive terms\r\nBetween 5 And 2 : d=5-2=3\r\nBetween 8 And 5 : d=8-5=3\r\nBetween 11 And 8 : d=11-8=3\r\n\r\nStep 2: Verify consistency\r\nSince the difference is the same (d=3) for all consecutive terms, the sequence is an AP with a common difference of 3.";
        string info10 = "Since (n) is not an integer, (121) is not a\u00A0term\u00A0of\u00A0the\u00A0AP.";

        // Display Q1 results
        AnswerQ1Label.Text = "Your Answer: " + selectedAnswerQ1;
        CorrectAnswerQ1Label.Text = "Correct Answer: " + q1Ans;
        ExplanationQ1Label.Text = "Explanation: " + info1;

        // Display Q2 results
        AnswerQ2Label.Text = "Your Answer: " + selectedAnswerQ2;
        CorrectAnswerQ2Label.Text = "Correct Answer: " + q2Ans;
        ExplanationQ2Label.Text = "Explanation: " + info2;

        // Display Q3 results
        DescriptiveAnswerLabel.Text = "Your Answer: " + descriptiveAnswerQ3;
        CorrectDescriptiveAnswerLabel.Text = "Correct Answer: " + q3Ans;
        ExplanationQ3Label.Text = "Explanation: " + info3;

        // Display Q4 results
        AnswerQ4Label.Text = "Your Answer: " + selectedAnswerQ4;
        CorrectAnswerQ4Label.Text = "Correct Answer: " + q4Ans;
        ExplanationQ4Label.Text = "Explanation: " + info4;

        // Display Q5 results
        AnswerQ5Label.Text = "Your Answer: " + selectedAnswerQ5;
        CorrectAnswerQ5Label.Text = "Correct Answer: " + q5Ans;
        ExplanationQ5Label.Text = "Explanation: " + info5;

        // Display Q6 results
        AnswerQ6Label.Text = "Your Answer: " + selectedAnswerQ6;
        CorrectAnswerQ6Label.Text = "Correct Answer: " + q6Ans;
        ExplanationQ6Label.Text = "Explanation: " + info6;

        // Display Q7 results
        AnswerQ7Label.Text = "Your Answer: " + selectedAnswerQ7;
        CorrectAnswerQ7Label.Text = "Correct Answer: " + q7Ans;
        ExplanationQ7Label.Text = "Explanation: " + info7;

        // Display Q8 results
        AnswerQ8Label.Text = "Your Answer: " + selectedAnswerQ8;
        CorrectAnswerQ8Label.Text = "Correct Answer: " + q8Ans;
        ExplanationQ8Label.Text = "Explanation: " + info8;

        // Display Q9 results
        AnswerQ9Label.Text = "Your Answer: " + descriptiveAnswerQ9;
        CorrectAnswerQ9Label.Text = "Correct Answer: " + q9Ans;

        // Each web view needs a complete HTML page that loads MathJax from a CDN, so the \[ \] and
        // \( \) TeX blocks render as formulas.
        string htmlContentQ9_0 = "<html><body><script type='text/javascript' src='https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.7/MathJax.js?config=TeX-MML-AM_CHTML'></script>";
        string info9 = "<p>First term (a) = 5 </p><p>Common difference (d) = (10 - 5 = 5)  </p><p>Number of terms (n) = 10</p><p>Using the sum formula:</p><p>\\[S_n = \\frac{n}{2} [2a + (n - 1)d]\\] </p><p>Substitute the values:</p><p>\\[s_{10} = \\frac{10}{2} [2 \\times 5 + (10 - 1) \\times 5] \\\\ s_{10} = 5 [10 + 45] \\\\ s_{10} = 5 \\times 55 \\\\ s_{10} = 275 \\]";
        string htmlContentQ9_ = htmlContentQ9_0 + "<p style='font-size:16px;'>" + info9 + "</p></body></html>";

        // The Q9 source is built here from the current info9 value. Because strings are immutable,
        // reassigning info9 and htmlContentQ9_ later does not change this page.
        wvQ9Explaination.Source = new HtmlWebViewSource
        {
            Html = htmlContentQ9_
        };

        // Display Q10 results
        AnswerQ10Label.Text = "Your Answer: " + descriptiveAnswerQ10;

        // Q10 has no correct-answer label, so its worked solution goes into this web view in place
        // of one. The step 6n = 122 gives n = 122 / 6, about 20.33.
        string htmlContentQ10_0 = "<html><body><script type='text/javascript' src='https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.7/MathJax.js?config=TeX-MML-AM_CHTML'></script>";
        info9 = "<p>Correct Answer:</p><p> - First term (a) = 5 </p><p> - and Common difference } (d) = (11 - 5 = 6)</p> <p>- Term to check an = 121</p><p>Using the nth term formula:\\[a_n = a + (n - 1)d\\]</p> <p>Substitute \\(a_n = 121\\):\\[121 = 5 + (n - 1) \\times 6\\] Simplify:\\[121 = 5 + 6n - 6\\]\\[121 = 6n - 1\\] Solve for \\(n\\):\\[6n = 122\\]\\[n = \\frac{122}{6} = 20.33\\] </p>";
        htmlContentQ9_ = htmlContentQ10_0 + "<p style='font-size:16px;'>" + info9 + "</p></body></html>";

        wvQ10Answer.Source = new HtmlWebViewSource
        {
            Html = htmlContentQ9_
        };


        // This label holds the conclusion that 121 is not a term, because n is not a whole number.
        ExplanationQ10Label.Text = "Explanation: " + info10;

        // These checks run after all labels are filled, so the colour applies to labels that
        // already show the learner's text. A null option answer was shown above as an empty "Your
        // Answer: " and fails the check.
        CheckAnswerCorrectness(selectedAnswerQ1, q1Ans,AnswerQ1Label);
        CheckAnswerCorrectness(selectedAnswerQ2, q2Ans, AnswerQ2Label);
        // The descriptive answers are trimmed on both sides before comparison, and calling Trim
        // needs a non-null answer. For example, q3Ans trimmed ends at "a15 = 49".
        CheckAnswerCorrectness(descriptiveAnswerQ3.Trim(), q3Ans.Trim(), DescriptiveAnswerLabel);
        CheckAnswerCorrectness(selectedAnswerQ4, q4Ans, AnswerQ4Label);
        CheckAnswerCorrectness(selectedAnswerQ5, q5Ans, AnswerQ5Label);
        CheckAnswerCorrectness(selectedAnswerQ6, q6Ans, AnswerQ6Label);
        CheckAnswerCorrectness(selectedAnswerQ7, q7Ans, AnswerQ7Label);
        CheckAnswerCorrectness(selectedAnswerQ8, q8Ans, AnswerQ8Label);
        CheckAnswerCorrectness(descriptiveAnswerQ9.Trim(), q9Ans.Trim(), AnswerQ9Label);
        CheckAnswerCorrectness(descriptiveAnswerQ10.Trim(), q10Ans.Trim(), AnswerQ10Label);

    }

    /// <summary>
    /// Only the learner's answer label is restyled here. The correct-answer and explanation labels
    /// keep their XAML styling.
    /// </summary>
    private void CheckAnswerCorrectness(string userAnswer, string correctAnswer, Label answerLabel)
    {
        // Plain string equality is ordinal and case-sensitive, so "32" for "32 " counts as
        // wrong.
        if (userAnswer == correctAnswer)
        {
            answerLabel.TextColor = Colors.Green;
            answerLabel.FontAttributes = FontAttributes.Bold;
        }
        else
        {
            answerLabel.TextColor = Colors.Red;
        }
    }
}

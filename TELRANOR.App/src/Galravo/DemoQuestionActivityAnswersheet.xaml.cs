/*
 * Shows the results page for a six-question quiz. The constructor takes the user's six chosen
 * answers and pairs each with a fixed correct answer and explanation. It then fills three labels
 * per question through UpdateAnswerLabel, which writes the texts and hands off to
 * CheckAnswerCorrectness. That method colours the user's answer green and bold on a match, or red
 * otherwise.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace TELRANOR.App.Views.Galravo
{
    public partial class DemoQuestionActivityAnswersheet : ContentPage
    {
        public DemoQuestionActivityAnswersheet(
            string selectedAnswerQ1, string selectedAnswerQ2, string selectedAnswerQ3,
            string selectedAnswerQ4, string selectedAnswerQ5, string selectedAnswerQ6)
        {
            // Must run before any label is written, because the named labels in the markup are
            // only created here.
            InitializeComponent();

            // Predefined answers
            string correctAnswerQ1 = "C) Acidic";
            string explanationQ1 = "Substances that taste sour contain acids, and their chemical nature is acidic.";

            string correctAnswerQ2 = "B) Latin";
            string explanationQ2 = "The word acid is derived from the Latin word acere which means sour.";

            string correctAnswerQ3 =
                "Turmeric stains turn red when washed with soap because soap is basic in nature.";
            string explanationQ3 =
                "Turmeric acts as a natural indicator. When it comes into contact with a base, it undergoes a chemical reaction that changes its color from yellow to red.";

            string correctAnswerQ4 = "C) Lemon";
            string explanationQ4 =
                "Citrus fruits like lemons contain citric acid.";

            string correctAnswerQ5 = "B) Acetic acid";
            string explanationQ5 =
                "Vinegar is a solution of acetic acid.";

            // The last words are joined by non-breaking spaces, so a typed answer with ordinary
            // spaces there will not match, since Trim only removes outer whitespace.
            string correctAnswerQ6 =
                "These gases come from factories, cars, and power plants that burn coal or oil." +
                " When these gases mix with rainwater, they form acids, and the rain\u00A0becomes\u00A0acidic.";
            string explanationQ6 =
                "It forms when pollutants like sulphur dioxide and nitrogen dioxide dissolve in rainwater. Acid rain damages buildings, monuments, soil, and aquatic life by altering pH levels and corroding surfaces.";

            // Populate Answersheet
            UpdateAnswerLabel(AnswerQ1Label, CorrectAnswerQ1Label, ExplanationQ1Label, selectedAnswerQ1, correctAnswerQ1, explanationQ1);
            UpdateAnswerLabel(AnswerQ2Label, CorrectAnswerQ2Label, ExplanationQ2Label, selectedAnswerQ2, correctAnswerQ2, explanationQ2);
            // Question 3 is free text compared as a whole string, so any rewording of the expected
            // sentence is shown as incorrect.
            UpdateAnswerLabel(DescriptiveAnswerLabel, CorrectDescriptiveAnswerLabel, ExplanationQ3Label, selectedAnswerQ3, correctAnswerQ3, explanationQ3);
            UpdateAnswerLabel(AnswerQ4Label, CorrectAnswerQ4Label, ExplanationQ4Label, selectedAnswerQ4, correctAnswerQ4, explanationQ4);
            UpdateAnswerLabel(AnswerQ5Label, CorrectAnswerQ5Label, ExplanationQ5Label, selectedAnswerQ5, correctAnswerQ5, explanationQ5);
            UpdateAnswerLabel(AnswerQ6Label, CorrectAnswerQ6Label, ExplanationQ6Label, selectedAnswerQ6, correctAnswerQ6, explanationQ6);
        }

        private void UpdateAnswerLabel(Label answerLabel, Label correctAnswerLabel, Label explanationLabel, string userAnswer, string correctAnswer, string explanation)
        {
            answerLabel.Text = $"Your Answer: {userAnswer}";
            correctAnswerLabel.Text = $"Correct Answer: {correctAnswer}";
            explanationLabel.Text = $"Explanation: {explanation}";
            // Runs after the text is set, so only the answer label's colour and weight change, not
            // its text.
            CheckAnswerCorrectness(userAnswer, correctAnswer, answerLabel);
        }

        private void CheckAnswerCorrectness(string userAnswer, string correctAnswer, Label answerLabel)
        {
            // Only outer whitespace and letter case are ignored, so " c) acidic " matches "C)
            // Acidic". A null answer becomes null here, which never equals a non-null correct
            // answer, so it shows red.
            if (string.Equals(userAnswer?.Trim(), correctAnswer?.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                answerLabel.TextColor = Colors.Green; // Correct answer in green
                answerLabel.FontAttributes = FontAttributes.Bold;
                return;
            }

            // Only the colour is set here, so the label keeps whatever font weight the markup
            // gives it.
            answerLabel.TextColor = Colors.Red; // Incorrect answer in red
        }
    }
}

/*
 * Builds a read-only answer sheet for a ten-question quiz. The constructor receives the user's
 * answers and pairs each with a fixed correct answer and explanation held in local strings. It
 * writes all three into labels declared in the page's XAML. It then passes each answer, its
 * correct answer and its label to CheckAnswerCorrectness, which turns an exact match green and
 * bold and anything else red. Option answers are compared as given, while the three descriptive
 * answers are trimmed first.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace TELRANOR.App.Views.Galravo
{
    public partial class DemoAnswersheet : ContentPage
    {



        /// <summary>
        /// Parameters arrive in question order: Q3, Q9 and Q10 are free-text answers and the rest
        /// are option strings. Descriptive answers must not be null, because the constructor calls
        /// Trim on them and Trim on null throws. A null option answer shows as "Your Answer: " and
        /// is marked red, since it cannot equal the correct text.
        /// </summary>
        public DemoAnswersheet(
           string selectedAnswerQ1,
           string selectedAnswerQ2,
           string descriptiveAnswerQ3,
           string selectedAnswerQ4,
           string selectedAnswerQ5,
           string selectedAnswerQ6,
           string selectedAnswerQ7,
           string selectedAnswerQ8,
           string descriptiveAnswerQ9,
           string descriptiveAnswerQ10)
        {
            // Must run before any label is touched, because the labels are created by the XAML
            // loader and are null until it has run.
            InitializeComponent();

            // Define the correct answers
            string correctAnswerQ1 = "C) Acidic";
            // An option answer is marked correct only if it matches this exact text, including the
            // letter prefix and letter case. For example, "D) Litmus" turns green, while "d)
            // litmus" or just "Litmus" turns red.
            string correctAnswerQ2 = "D) Litmus";
            // Interior line breaks and spacing count in the comparison, because Trim later removes
            // only leading and trailing whitespace. A free-text answer therefore turns green only
            // if it reproduces this whole text character for character.
            string correctAnswerQ3 = "Neutralization is a chemical reaction in which an acid reacts with a base to form a salt and water. This reaction typically occurs in aqueous solutions and is essential in balancing pH levels.\n General Equation \n [Acid + Base => Salt + Water] \nExample \n1. Hydrochloric Acid and Sodium Hydroxide:   HCl + NaOH => NaCl + HO] \n2. Sulfuric Acid and Potassium Hydroxide:\n   [H₂SO₄ + 2KOH => K₂SO₄ + 2H₂O] \n   - H₂SO₄: Acid \n    - KOH: Base \n    - K₂SO₄: Salt (Potassium sulfate) \n    - H₂O: Water";
            string correctAnswerQ4 = "D) Ammonium hydroxide";
            string correctAnswerQ5 = "B) Red";
            string correctAnswerQ6 = "C) Citric acid";
            string correctAnswerQ7 = "B) Turns red";
            string correctAnswerQ8 = "B) Baking soda";
            string correctAnswerQ9 = "Natural indicators, such as litmus, are used to identify whether a substance is acidic, basic, or neutral.\nThese indicators are derived from natural sources, like plants, and contain pigments that change color in response to changes in pH.\nTheir ability to visually demonstrate pH changes makes them simple and effective for experiments and practical applications.\nNatural indicators contain pigments that undergo structural changes when exposed to acidic or basic environments. These structural changes alter how the pigments absorb and reflect light, resulting in a visible color change.";
            string correctAnswerQ10 = "Turmeric acts as a natural indicator by changing color in the presence of basic substances. It remains yellow in acidic or neutral solutions but turns red in basic solutions.";
            // Explanation
            string explanationQ1 = "Substances that are sour in taste typically exhibit acidic properties. Acids release hydrogen ions (H⁺) in aqueous solutions, responsible for their sour taste."; //1
            string explanationQ2 = "Litmus is a natural pH indicator extracted from lichens. It turns red in acidic solutions and blue in basic solutions."; //2
            // Built from concatenated literals, and the \n\n sequences put a blank line between
            // the sections when the label shows them.
            string explanationQ3 = "Neutralization is a fundamental concept in chemistry that describes the interaction between an acid and a base:\n\nDefinition:" + " Neutralization is a chemical reaction where an acid reacts with a base. The primary goal is to neutralize the acidic and basic properties, resulting in a balanced solution.\n\nProducts of Neutralization:" + " The reaction typically produces salt and water. For example: HCl (acid) + NaOH (base) → NaCl (salt) + H₂O (water)\n\nHeat Evolution:" + " Neutralization is usually an exothermic reaction, meaning it releases heat as the reaction proceeds.";
            string explanationQ4 = "Ammonium hydroxide is used in window cleaners due to its cleaning properties."; //4
            string explanationQ5 = "Litmus turns red when added to an acidic solution and blue when added to a basic solution."; //5
            string explanationQ6 = "Citrus fruits are rich in natural acids. The acid found in these fruits is responsible for their characteristic tangy taste."; //6
            string explanationQ7 = "Turmeric is a natural indicator that changes color when it reacts with a basic solution, making it useful for distinguishing between acidic and basic substances."; //7
            string explanationQ8 = "Ants inject formic acid when they sting. A mild base like baking soda can neutralize this acid, providing relief."; //8
            string explanationQ9 = "Litmus is a dye extracted from lichens. Other natural indicators include turmeric and China rose petals. These indicators are safe and effective."; //9
            string explanationQ10 = "Turmeric contains curcumin, which reacts with basic substances to produce a red color."; //10

            // Populate the labels with answers and explanations
            AnswerQ1Label.Text = "Your Answer: " + selectedAnswerQ1;
            // Each question fills three labels with fixed prefixes. Correctness is judged later
            // from the raw strings, not from these label texts, so the prefixes do not affect the
            // match.
            CorrectAnswerQ1Label.Text = "Correct Answer: " + correctAnswerQ1;
            ExplanationQ1Label.Text = "Explanation: " + explanationQ1;

            AnswerQ2Label.Text = "Your Answer: " + selectedAnswerQ2;
            CorrectAnswerQ2Label.Text = "Correct Answer: " + correctAnswerQ2;
            ExplanationQ2Label.Text = "Explanation: " + explanationQ2;

            // Q3 uses the Descriptive... labels, while Q9 and Q10 follow the AnswerQn naming. Each
            // coloring call below must name the same label that shows that question's answer.
            DescriptiveAnswerLabel.Text = "Your Answer: " + descriptiveAnswerQ3;
            CorrectDescriptiveAnswerLabel.Text = "Correct Answer: " + correctAnswerQ3;
            ExplanationQ3Label.Text = "Explanation: " + explanationQ3;

            AnswerQ4Label.Text = "Your Answer: " + selectedAnswerQ4;
            CorrectAnswerQ4Label.Text = "Correct Answer: " + correctAnswerQ4;
            ExplanationQ4Label.Text = "Explanation: " + explanationQ4;

            AnswerQ5Label.Text = "Your Answer: " + selectedAnswerQ5;
            CorrectAnswerQ5Label.Text = "Correct Answer: " + correctAnswerQ5;
            ExplanationQ5Label.Text = "Explanation: " + explanationQ5;

            AnswerQ6Label.Text = "Your Answer: " + selectedAnswerQ6;
            CorrectAnswerQ6Label.Text = "Correct Answer: " + correctAnswerQ6;
            ExplanationQ6Label.Text = "Explanation: " + explanationQ6;

            AnswerQ7Label.Text = "Your Answer: " + selectedAnswerQ7;
            CorrectAnswerQ7Label.Text = "Correct Answer: " + correctAnswerQ7;
            ExplanationQ7Label.Text = "Explanation: " + explanationQ7;

            AnswerQ8Label.Text = "Your Answer: " + selectedAnswerQ8;
            CorrectAnswerQ8Label.Text = "Correct Answer: " + correctAnswerQ8;
            ExplanationQ8Label.Text = "Explanation: " + explanationQ8;

            AnswerQ9Label.Text = "Your Answer: " + descriptiveAnswerQ9;
            CorrectAnswerQ9Label.Text = "Correct Answer: " + correctAnswerQ9;
            ExplanationQ9Label.Text = "Explanation: " + explanationQ9;

            AnswerQ10Label.Text = "Your Answer: " + descriptiveAnswerQ10;
            CorrectAnswerQ10Label.Text = "Correct Answer: " + correctAnswerQ10;
            ExplanationQ10Label.Text = "Explanation: " + explanationQ10;

            // Check and change color for each answer
            CheckAnswerCorrectness(selectedAnswerQ1, correctAnswerQ1, AnswerQ1Label);
            // Option answers are compared untrimmed, so "D) Litmus " with a trailing space fails
            // the match and shows red.
            CheckAnswerCorrectness(selectedAnswerQ2, correctAnswerQ2, AnswerQ2Label);
            // Trimming both sides lets surrounding spaces or newlines in the typed answer through.
            // For example, "  Turmeric acts ... basic solutions.\n" still matches the Q10 text.
            CheckAnswerCorrectness(descriptiveAnswerQ3.Trim(), correctAnswerQ3.Trim(), DescriptiveAnswerLabel);
            CheckAnswerCorrectness(selectedAnswerQ4, correctAnswerQ4, AnswerQ4Label);
            CheckAnswerCorrectness(selectedAnswerQ5, correctAnswerQ5, AnswerQ5Label);
            CheckAnswerCorrectness(selectedAnswerQ6, correctAnswerQ6, AnswerQ6Label);
            CheckAnswerCorrectness(selectedAnswerQ7, correctAnswerQ7, AnswerQ7Label);
            CheckAnswerCorrectness(selectedAnswerQ8, correctAnswerQ8, AnswerQ8Label);
            CheckAnswerCorrectness(descriptiveAnswerQ9.Trim(), correctAnswerQ9.Trim(), AnswerQ9Label);
            CheckAnswerCorrectness(descriptiveAnswerQ10.Trim(), correctAnswerQ10.Trim(), AnswerQ10Label);
        }

        // Method to check and set the color in bold if the answer is correct
        private void CheckAnswerCorrectness(string userAnswer, string correctAnswer, Label answerLabel)
        {
            // String == is an ordinal, case-sensitive comparison, and null equals only null.
            if (userAnswer == correctAnswer)
            {
                // Bold is set only on a match. The red branch leaves FontAttributes as the XAML
                // defined it.
                answerLabel.TextColor = Colors.Green;
                answerLabel.FontAttributes = FontAttributes.Bold;
            }
            else
            {
                answerLabel.TextColor = Colors.Red;
            }
        }
    }
}

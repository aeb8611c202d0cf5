/*
 * Runs a ten-question practice quiz on one page by showing one question layout at a time and
 * collecting answers into string fields. OnNextClicked hides the current layout, shows the next
 * one and advances currentQuestion. OnOptionSelected reads the same counter to decide which answer
 * field a radio choice fills, so a choice is stored under whichever question is visible at the
 * time. Question 2's options are rendered as MathJax HTML in web views. The photo buttons pick an
 * image, copy it into the cache and show it on the button. The last step opens the answersheet
 * page with all ten answers.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;


namespace TELRANOR.App.Views.Galravo;

public partial class DemoRevisionTest : ContentPage
{
    /// <summary>
    /// One-based index of the visible question, from 1 to 10; both OnNextClicked and
    /// OnOptionSelected branch on it.
    /// </summary>
    private int currentQuestion = 1;
    /// <summary>
    /// Path of the most recent photo loaded by any of the three picker buttons; set to null when
    /// the picker returns nothing.
    /// </summary>
    private string photoImagePath = "";
    /// <summary>
    /// Answers for questions 1 to 8 stay empty until a radio choice is recorded, and are passed to
    /// the answersheet as they are.
    /// </summary>
    private string selectedAnswerQ1 = "";
    private string selectedAnswerQ2 = "";
    private string selectedAnswerQ3 = "";
    private string selectedAnswerQ4 = "";
    private string selectedAnswerQ5 = "";
    private string selectedAnswerQ6 = "";
    private string selectedAnswerQ7 = "";
    private string selectedAnswerQ8 = "";
    /// <summary>
    /// Filled only by the two sample-answer buttons, Button_Clicked and Button_Clicked_1.
    /// </summary>
    private string descriptiveAnswerQ9 = "";
    private string descriptiveAnswerQ10 = "";
    /// <summary>
    /// Holds the opening HTML tags plus the MathJax script tag; each option string appends a
    /// paragraph and the closing tags to it.
    /// </summary>
    private string mathJaxUrl = "";
    /// <summary>
    /// Scratch HTML strings; strOption1 is reused by Button_Clicked_2 for the question 9 answer.
    /// </summary>
    private string strOption1="",strOption2 = "", strOption3 = "",strOption4 = "";


    public DemoRevisionTest()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Case 10 returns before the increment, so the counter never goes past 10.
    /// </summary>
    private async void OnNextClicked(object sender, EventArgs e)
    {
        switch (currentQuestion)
        {
            case 1:
                Question1Layout.IsVisible = false;
                Question2Layout.IsVisible = true;
              
                // The question 2 web views are filled when leaving question 1, just before that
                // layout becomes visible. The \[ \] delimiters mark display math for MathJax,
                // which is loaded from a CDN.
                mathJaxUrl = "<html><body><script type='text/javascript' src='https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.7/MathJax.js?config=TeX-MML-AM_CHTML'></script>";
                strOption1 = mathJaxUrl + "<p style='font-size:16px;'>" + @"\[(a + (n-1)d)\]" + "</p></body></html>";
                strOption2 = mathJaxUrl + "<p style='font-size:16px;'>" + @"\[(a + nd)\]" + "</p></body></html>";
                strOption3 = mathJaxUrl + "<p style='font-size:16px;'>" + @"\[(a - (n-1)d)\]" + "</p></body></html>";
                strOption4 = mathJaxUrl + "<p style='font-size:16px;'>" + @"\[(a + n^2d)\]" + "</p></body></html>";

                wvQ2Option1.Source = new HtmlWebViewSource
                {
                    Html = strOption1 
                };
                wvQ2Option2.Source = new HtmlWebViewSource
                {
                    Html = strOption2
                };
                wvQ2Option3.Source = new HtmlWebViewSource
                {
                    Html = strOption3
                };
                wvQ2Option4.Source = new HtmlWebViewSource
                {
                    Html = strOption4
                };
                break;
            case 2:
                Question2Layout.IsVisible = false;
                Question3Layout.IsVisible = true;
                break;
            case 3:
                Question3Layout.IsVisible = false;
                Question4Layout.IsVisible = true;
                break;
            case 4:
                Question4Layout.IsVisible = false;
                Question5Layout.IsVisible = true;
                break;
            case 5:
                Question5Layout.IsVisible = false;
                Question6Layout.IsVisible = true;
                break;
            case 6:
                Question6Layout.IsVisible = false;
                Question7Layout.IsVisible = true;
                break;
            case 7:
                Question7Layout.IsVisible = false;
                Question8Layout.IsVisible = true;
                break;
            case 8:
                Question8Layout.IsVisible = false;
                Question9Layout.IsVisible = true;
                break;
            case 9:
                Question9Layout.IsVisible = false;
                Question10Layout.IsVisible = true;
                // The changed button text signals that the next click reaches case 10 and opens
                // the answersheet.
                NextButton.Text = "View Answersheet";
                break;
            case 10:
                // Answers are passed by position in question order, and unanswered ones arrive as
                // empty strings.
                await Navigation.PushAsync(new DemoRevisionTestAnswersheet(
               selectedAnswerQ1, selectedAnswerQ2, selectedAnswerQ3, selectedAnswerQ4,
               selectedAnswerQ5, selectedAnswerQ6, selectedAnswerQ7, selectedAnswerQ8,
               descriptiveAnswerQ9, descriptiveAnswerQ10
           ));
                return;
        }

        currentQuestion++;
    }
    void Button_Clicked_1(Object sender, EventArgs e)
    {
        descriptiveAnswerQ10 = "121 = 5 + (n - 1) * 6  \r\n121 = 5 + 6n - 6  \r\n121\u00A0=\u00A06n\u00A0-\u00A01";
        DescriptiveEditorQ10.Text = descriptiveAnswerQ10;
    }
    void Button_Clicked(Object sender, EventArgs e)
    {
        // Sum of the first 10 terms with a = 5 and d = 5: 10/2 × (10 + 45) = 5 × 55 = 275. The
        // escaped \\frac becomes a literal \frac, which the editor shows as plain text.
        descriptiveAnswerQ9 = "s10 = \\frac{10}{2} [2 * 5 + (10 - 1) * 5]  \r\ns10 = 5 [10 + 45]\r\n s10= 5 * 55 \r\n s10= 275";
        DescriptiveEditorQ9.Text = descriptiveAnswerQ9;
    }
    private void OnUploadImageClicked(object sender, EventArgs e)
    {
        // Writes the a15 worked example (7 + 14 × 3 = 49) into selectedAnswerQ3. A later radio
        // choice made while question 3 is visible replaces it, and this click replaces an earlier
        // choice.
        selectedAnswerQ3 = " a15 = 7 + (15 - 1) * 3\r\n a15 = 7 + 14 * 3 \r\n a15 = 7 + 42 \r\n a15 = 49 ";
        DescriptiveEditor.Text = selectedAnswerQ3;
    }

    private void OnOptionSelected(object sender, CheckedChangedEventArgs e)
    {
        // CheckedChanged also fires for the option being unchecked, so only the newly checked one
        // (e.Value true) is recorded.
        if (e.Value)
        {
            var selectedOption = sender as RadioButton;
            switch (currentQuestion)
            {
                case 1:
                    selectedAnswerQ1 = selectedOption.Content.ToString();
                    break;
                case 2:
                    // Question 2 stores the radio button's Value rather than its Content; its
                    // option text is shown in the web views.
                    selectedAnswerQ2 = selectedOption.Value.ToString();
                    break;
                case 3:
                    selectedAnswerQ3 = selectedOption.Content.ToString();
                    break;
                case 4:
                    selectedAnswerQ4 = selectedOption.Content.ToString();
                    break;
                case 5:
                    selectedAnswerQ5 = selectedOption.Content.ToString();
                    break;
                case 6:
                    selectedAnswerQ6 = selectedOption.Content.ToString();
                    break;
                case 7:
                    selectedAnswerQ7 = selectedOption.Content.ToString();
                    break;
                case 8:
                    selectedAnswerQ8 = selectedOption.Content.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// If the photo is null, photoImagePath is cleared and the button keeps its image. Otherwise
    /// the file is copied into the cache directory under its own file name, so picking a file with
    /// the same name writes to the same path. Any exception leaves the button as it was.
    /// </summary>
    private async Task LoadPhotoAsync(FileResult photo, ImageButton imageButton)
    {
        try
        {
            if (photo == null)
            {
                photoImagePath = null;
                return;
            }

            // Save the file into the cache directory
            string newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            // The using blocks close both streams before the ImageSource is pointed at the file,
            // so the copy is complete first.
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
            {
                await stream.CopyToAsync(newStream);
            }

            // Set the ImageSource directly from the file path
            imageButton.Source = ImageSource.FromFile(newFile);
            photoImagePath = newFile;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Picker flow for question 3's ImageButton: a permission failure shows an alert, and other
    /// failures are ignored.
    /// </summary>
    private async void btnImageQ3_Clicked(object sender, EventArgs e)
    {
        try
        {          
                var photo = await MediaPicker.PickPhotoAsync();
                await LoadPhotoAsync(photo, btnPhotoQ3);

        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            // Handle permission exception
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Same flow as btnImageQ3_Clicked, targeting btnPhotoQ9.
    /// </summary>
    private async void btnPhotoQ9_Clicked(object sender, EventArgs e)
    {
        try
        {       
                var photo = await MediaPicker.PickPhotoAsync();
                await LoadPhotoAsync(photo, btnPhotoQ9);
        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            // Handle permission exception
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Same flow again, targeting btnPhotoQ10.
    /// </summary>
    private async void btnPhotoQ10_Clicked(object sender, EventArgs e)
    {
        try
        {
                var photo = await MediaPicker.PickPhotoAsync();
                await LoadPhotoAsync(photo, btnPhotoQ10);

        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            // Handle permission exception
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }
 
    /// <summary>
    /// Renders the question 9 sample answer as one MathJax display block, using \\ for line breaks
    /// and \times for multiplication. It overwrites strOption1; the question 2 web view keeps the
    /// HtmlWebViewSource it was already given.
    /// </summary>
    void Button_Clicked_2(Object sender, EventArgs e)
    {
        mathJaxUrl = "<html><body><script type='text/javascript' src='https://cdnjs.cloudflare.com/ajax/libs/mathjax/2.7.7/MathJax.js?config=TeX-MML-AM_CHTML'></script>";
        string tex = @"\[s_{10} = \frac{10}{2} [2 \times 5 + (10 - 1) \times 5] \\ s_{10} = 5 [10 + 45] \\ s_{10} = 5 \times 55 \\ s_{10} = 275 \]";
        strOption1 = mathJaxUrl + "<p style='font-size:16px;'>" + tex + "</p></body></html>";
        wvQ9Answer.Source = new HtmlWebViewSource
        {
            Html = strOption1
        };
    }

}

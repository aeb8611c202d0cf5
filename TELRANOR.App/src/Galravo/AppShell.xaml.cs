/*
 * Runs a six-question demo quiz on one page. Each question has its own layout, and only one is
 * shown at a time. currentQuestion decides both which layout the Next button reveals and which of
 * the six answer fields a checked radio button writes to. Questions 3 and 6 also let the user pick
 * a photo, which is copied into the cache and shown on that question's image button, and two
 * buttons fill those questions' answers with fixed text. After the sixth question, Next opens the
 * answer sheet page with all six answers passed in order.
 */
namespace TELRANOR.App.Views.Galravo
{
    public partial class DemoQuestionActivity : ContentPage
    {
        private string photoImagePath = "";
        /// <summary>
        /// Runs from 1 to 6 and is the only link between the visible layout and the answer field
        /// that OnOptionSelected fills, so it must change only together with the layout switch in
        /// OnNextClicked.
        /// </summary>
        private int currentQuestion = 1;
        /// <summary>
        /// Each answer holds the content text of the last checked radio button for its question, or
        /// text set by a fill button; it stays empty until something is chosen.
        /// </summary>
        private string selectedAnswerQ1 = "";
        private string selectedAnswerQ2 = "";
        private string selectedAnswerQ3 = "";
        private string selectedAnswerQ4 = "";
        private string selectedAnswerQ5 = "";
        private string selectedAnswerQ6 = "";

        public DemoQuestionActivity()
        {
            InitializeComponent();
        }

        private void OnOptionSelected(object sender, CheckedChangedEventArgs e)
        {
            // CheckedChanged also fires with Value false for the button being unchecked; only the
            // newly checked one is recorded, so changing a choice replaces the earlier answer.
            if (e.Value)
            {
                string selectedAnswer = (sender as RadioButton).Content.ToString();

                if (currentQuestion == 1)
                {
                    selectedAnswerQ1 = selectedAnswer;
                }
                else if (currentQuestion == 2)
                {
                    selectedAnswerQ2 = selectedAnswer;
                }

                else if (currentQuestion == 3)
                {
                    selectedAnswerQ3 = selectedAnswer;
                }

                else if (currentQuestion == 4)
                {
                    selectedAnswerQ4 = selectedAnswer;
                }

                else if (currentQuestion == 5)
                {
                    selectedAnswerQ5 = selectedAnswer;
                }

                else if (currentQuestion == 6)
                {
                    selectedAnswerQ6 = selectedAnswer;
                }
            }
        }

        private async void OnNextClicked(object sender, EventArgs e)
        {
            // Each step hides the current layout, shows the next and advances the counter; for
            // example, a press at 2 shows Question3Layout and sets currentQuestion to 3.
            if (currentQuestion == 1)
            {
                Question1Layout.IsVisible = false;
                Question2Layout.IsVisible = true;
                currentQuestion++;
            }
            else if (currentQuestion == 2)
            {
                Question2Layout.IsVisible = false;
                Question3Layout.IsVisible = true;
                currentQuestion++;
            }
            else if(currentQuestion == 3)
            {
                Question3Layout.IsVisible = false;
                Question4Layout.IsVisible = true;
                currentQuestion++;
            }

            else if(currentQuestion == 4)
            {
                Question4Layout.IsVisible = false;
                Question5Layout.IsVisible = true;
                currentQuestion++;
            }

            else if(currentQuestion == 5)
            {
                Question5Layout.IsVisible = false;
                Question6Layout.IsVisible = true;
                currentQuestion++;
                // From now on a press opens the answer sheet instead of moving to another
                // question.
                NextButton.Text = "View Answer sheet";
            }

            else if (currentQuestion == 6)
            {
                // The counter stays at 6, so every later press pushes an answer sheet built from
                // the answers held at that moment.
                await Navigation.PushAsync(new Galravo.DemoQuestionActivityAnswersheet(
                        selectedAnswerQ1, selectedAnswerQ2, selectedAnswerQ3, selectedAnswerQ4, selectedAnswerQ5, selectedAnswerQ6));              
            }
        }

        private async Task LoadPhotoAsync(FileResult photo, ImageButton imageButton)
        {
            try
            {
                // canceled
                if (photo == null)
                {
                    // A cancelled pick clears the stored path but leaves the image button's
                    // current picture as it was.
                    photoImagePath = null;
                    return;
                }
                // save the file into local storage
                var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

                // File.Create overwrites any cached file with the same name, and the using blocks
                // close both streams before the image button is pointed at the copy.
                using (var stream = await photo.OpenReadAsync())
                using (var newStream = File.Create(newFile))
                    await stream.CopyToAsync(newStream);

                imageButton.Source = ImageSource.FromFile(newFile);
                photoImagePath = newFile;
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the button keeps its old image and
                // photoImagePath keeps its old value.
                TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.LoadPhotoAsync");
            }
        }

        private async void btnImageQ3_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Opens the device photo picker; a cancel comes back as null, which LoadPhotoAsync
                // handles.
                var photo = await MediaPicker.PickPhotoAsync();
                await LoadPhotoAsync(photo, btnPhotoQ3);
            }
            catch (FeatureNotSupportedException ex)
            {
                TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnImage_Clicked");
            }
            catch (PermissionException pEx)
            {
                _ = pEx;
                // A missing permission is shown to the user as an alert rather than being logged.
                await DisplayAlert("No Camera", "Permissions not granted.", "OK");
            }
            catch (Exception ex)
            {
                TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnImage_Clicked");
            }
        }

        private async void btnImageQ6_Clicked(object sender, EventArgs e)
        {
            try
            {
                var photo = await MediaPicker.PickPhotoAsync();
                // Same flow as question 3, but the photo is shown on btnPhotoQ6; both questions
                // share photoImagePath, so the later pick overwrites the earlier path.
                await LoadPhotoAsync(photo, btnPhotoQ6);
            }
            catch (FeatureNotSupportedException ex)
            {
                TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnImage_Clicked");
            }
            catch (PermissionException pEx)
            {
                _ = pEx;
                await DisplayAlert("No Camera", "Permissions not granted.", "OK");
            }
            catch (Exception ex)
            {
                TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnImage_Clicked");
            }
        }

        private void OnUploadImageClicked(object sender, EventArgs e)
        {
            // Replaces any earlier question 3 answer with fixed text and mirrors it in the editor,
            // so the answer sheet receives this text.
            selectedAnswerQ3 = "Turmeric stains turn red when washed with soap because of a chemical reaction.\r\n Turmeric is yellow and contains a substance called curcumin. When it comes in contact with soap, which is basic,\r\n the curcumin reacts and changes its color to red. This is why the stain appears red after\u00A0using\u00A0soap.";
            DescriptiveEditor.Text = selectedAnswerQ3;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Replaces the question 6 answer with fixed text and shows it in that question's
            // editor.
            selectedAnswerQ6 = "Acid Rain is a type of rain that has bad chemicals.This gases came from Factories,cars,power\u00A0plants\u00A0etc.";
            DescriptiveEditorQ6.Text = selectedAnswerQ6;
        }
    }
}

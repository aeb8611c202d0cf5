/*
 * A MAUI page for creating or editing one four-option question of a teacher challenge. The
 * constructor receives the challenge, the question to edit (null means a new one) and the
 * challenge's existing questions. OnAppearing prefills the form once in edit mode, or shows the
 * next question number for a new one. Each image button picks a gallery photo, copies it into the
 * cache directory and stores its path in one of five path fields, which submit later reads. Submit
 * validates the form, builds a fresh question object, calls update or save on it, and on success
 * replaces this page with ChallengeQB for the same challenge.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Galravo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NewTeacherChallengeQuestion : ContentPage
{
    /// <summary>
    /// Replaced in the constructor; when it is null the page is in new-question mode, and
    /// OnAppearing and submit both branch on that.
    /// </summary>
    TeacherChallengeQuestion selectedQuestion = new TeacherChallengeQuestion();
    /// <summary>
    /// Only its Count is used here, to number a new question as Count + 1.
    /// </summary>
    List<TeacherChallengeQuestion> lstAssignmentQuestion = new List<TeacherChallengeQuestion>();
    /// <summary>
    /// Its lstChapter order must match the picker items, because submit turns the picker's
    /// SelectedIndex back into a chapter by position.
    /// </summary>
    TeacherChallenge selectedAssignmentChallange = new TeacherChallenge();

    public NewTeacherChallengeQuestion(TeacherChallenge assignmentChallange, TeacherChallengeQuestion question, List<TeacherChallengeQuestion> lstQuestion)
    {
        InitializeComponent();

        selectedAssignmentChallange = assignmentChallange;
        selectedQuestion = question;
        lstAssignmentQuestion = lstQuestion;

        // Names are listed in lstChapter order, so SelectedIndex 2 means lstChapter[2], whose
        // ChapterId submit sends.
        pickChapter.ItemsSource = assignmentChallange.lstChapter.Select(x => x.ChapterName).ToArray();
    }

    /// <summary>
    /// A cancelled pick is handled in LoadPhotoAsync; an unsupported feature or any other error is
    /// swallowed without a message, and only a permission failure shows an alert.
    /// </summary>
    private async void imgQuestion_Clicked(object sender, EventArgs e)
    {
        try
        {
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo, "question");
        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Set by OnAppearing so the edit-mode prefill runs once per page instance.
    /// </summary>
    bool questionPrefilled;
    /// <summary>
    /// Runs on every appearance, including a return from the gallery picker, so in edit mode the
    /// stored question is prefilled only the first time, keeping unsaved edits.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            if (selectedQuestion != null && !questionPrefilled)
            {
                questionPrefilled = true;
                // Linear search for the stored chapter by id; if none matches, the picker stays at
                // -1 and submit asks for all fields to be filled.
                for (int i = 0; i < selectedAssignmentChallange.lstChapter.Count; i++)
                {
                    if (selectedAssignmentChallange.lstChapter[i].ChapterId == selectedQuestion.Chapter.ChapterId)
                    {
                        pickChapter.SelectedIndex = i;
                        break;
                    }
                }
                txtQuestion.Text = selectedQuestion.QuestionText;
                txtOption1.Text = selectedQuestion.Option1Text;
                txtOption2.Text = selectedQuestion.Option2Text;
                txtOption3.Text = selectedQuestion.Option3Text;
                txtOption4.Text = selectedQuestion.Option4Text;
                txtAnsOption.Text = selectedQuestion.CorrectAnsOption.ToString();
                txtMarks.Text = selectedQuestion.Marks.ToString();

                // Only the question image is shown from the stored name; option image names are
                // not displayed, though submit still keeps them.
                if (selectedQuestion.QuestionImageName != "")
                {
                    imgQuestion.Source = selectedQuestion.QuestionImageName;
                }

                lblQueNo.Text = "Question No: " + selectedQuestion.QuestionNo.ToString();
                // The caption change is the only visible sign of edit mode; the actual branch in
                // submit depends on selectedQuestion.
                btnSubmit.Text = "Update";
            }
            else if (selectedQuestion == null)
            {
                // With 3 existing questions this shows "Question No: 4", the same number submit
                // assigns.
                lblQueNo.Text = "Question No: " + (lstAssignmentQuestion.Count + 1).ToString();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "NewTeacherChallengeQuestion.OnAppearing");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Only presence is checked here; a non-numeric answer or marks value makes
            // Convert.ToInt32 throw, which is caught below: logged, the button enabled again and
            // the question reported not saved.
            if (!string.IsNullOrWhiteSpace(txtQuestion.Text)
                && !string.IsNullOrWhiteSpace(txtOption1.Text)
                && !string.IsNullOrWhiteSpace(txtOption2.Text)
                && !string.IsNullOrWhiteSpace(txtOption3.Text)
                && !string.IsNullOrWhiteSpace(txtOption4.Text)
                && !string.IsNullOrWhiteSpace(txtAnsOption.Text)
                && !string.IsNullOrWhiteSpace(txtMarks.Text)
                && pickChapter.SelectedIndex != -1)
            {
                // Disabled before any await so a second tap cannot send the question twice;
                // success, failure and the catch block all enable it again.
                btnSubmit.IsEnabled = false;
                bool res = false;
                // A new object is filled from the form instead of changing selectedQuestion, so
                // the passed-in question is left as it was if the save fails.
                TeacherChallengeQuestion newQuestion = new TeacherChallengeQuestion();
                newQuestion.TeacherChallenge = new TeacherChallenge();
                newQuestion.SecurityKey = App.Member.SecurityKey;
                newQuestion.TeacherChallenge.TeacherChallengeId = selectedAssignmentChallange.TeacherChallengeId;
                newQuestion.Chapter = new Core.Model.SyllabusChapter();
                // Picker index mapped back to the chapter by position in lstChapter.
                newQuestion.Chapter.ChapterId = selectedAssignmentChallange.lstChapter[pickChapter.SelectedIndex].ChapterId;
                newQuestion.QuestionText = txtQuestion.Text;
                newQuestion.Option1Text = txtOption1.Text;
                newQuestion.Option2Text = txtOption2.Text;
                newQuestion.Option3Text = txtOption3.Text;
                newQuestion.Option4Text = txtOption4.Text;
                newQuestion.CorrectAnsOption = Convert.ToInt32(txtAnsOption.Text);
                newQuestion.Marks = Convert.ToInt32(txtMarks.Text);
                // A non-empty path means a picture was picked on this page: it gets a new name of
                // prefix plus the current Unix time in milliseconds, and the file bytes are read
                // and sent with it.
                if (QuestionImagePath != "")
                {
                    newQuestion.QuestionImageName = string.Format("pq_{0}.jpg", DateTimeOffset.Now.ToUnixTimeMilliseconds());
                    newQuestion.QuestionImageData = File.ReadAllBytes(QuestionImagePath);
                }
                else
                {
                    // With no new picture, a new question sends an empty name, while an edit keeps
                    // only the file-name part of the stored name and sends no image data.
                    if (selectedQuestion == null)
                        newQuestion.QuestionImageName = "";
                    else if (selectedQuestion.QuestionImageName == "")
                        newQuestion.QuestionImageName = "";
                    else
                        newQuestion.QuestionImageName = Path.GetFileName(selectedQuestion.QuestionImageName);
                }
                // Same rule as the question image, with the prefix telling the options apart even
                // if two names get the same millisecond.
                if (Option1ImagePath != "")
                {
                    newQuestion.Option1ImageName = string.Format("pqop1_{0}.jpg", DateTimeOffset.Now.ToUnixTimeMilliseconds());
                    newQuestion.Option1ImageData = File.ReadAllBytes(Option1ImagePath);
                }
                else
                {
                    if (selectedQuestion == null)
                        newQuestion.Option1ImageName = "";
                    else if (selectedQuestion.Option1ImageName == "")
                        newQuestion.Option1ImageName = "";
                    else
                        newQuestion.Option1ImageName = Path.GetFileName(selectedQuestion.Option1ImageName);
                }
                if (Option2ImagePath != "")
                {
                    newQuestion.Option2ImageName = string.Format("pqop2_{0}.jpg", DateTimeOffset.Now.ToUnixTimeMilliseconds());
                    newQuestion.Option2ImageData = File.ReadAllBytes(Option2ImagePath);
                }
                else
                {
                    if (selectedQuestion == null)
                        newQuestion.Option2ImageName = "";
                    else if (selectedQuestion.Option2ImageName == "")
                        newQuestion.Option2ImageName = "";
                    else
                        newQuestion.Option2ImageName = Path.GetFileName(selectedQuestion.Option2ImageName);
                }
                if (Option3ImagePath != "")
                {
                    newQuestion.Option3ImageName = string.Format("pqop3_{0}.jpg", DateTimeOffset.Now.ToUnixTimeMilliseconds());
                    newQuestion.Option3ImageData = File.ReadAllBytes(Option3ImagePath);
                }
                else
                {
                    if (selectedQuestion == null)
                        newQuestion.Option3ImageName = "";
                    else if (selectedQuestion.Option3ImageName == "")
                        newQuestion.Option3ImageName = "";
                    else
                        newQuestion.Option3ImageName = Path.GetFileName(selectedQuestion.Option3ImageName);
                }
                if (Option4ImagePath != "")
                {
                    newQuestion.Option4ImageName = string.Format("pqop4_{0}.jpg", DateTimeOffset.Now.ToUnixTimeMilliseconds());
                    newQuestion.Option4ImageData = File.ReadAllBytes(Option4ImagePath);
                }
                else
                {
                    if (selectedQuestion == null)
                        newQuestion.Option4ImageName = "";
                    else if (selectedQuestion.Option4ImageName == "")
                        newQuestion.Option4ImageName = "";
                    else
                        newQuestion.Option4ImageName = Path.GetFileName(selectedQuestion.Option4ImageName);
                }

                // Edit mode copies the number and TcQuestionId so the update targets the existing
                // record and keeps its position.
                if (selectedQuestion != null)
                {
                    newQuestion.QuestionNo = selectedQuestion.QuestionNo;
                    newQuestion.Marks = newQuestion.Marks;
                    newQuestion.TcQuestionId = selectedQuestion.TcQuestionId;
                    newQuestion.SecurityKey = App.Member.SecurityKey;
                    res = await newQuestion.UpdateChallengeQuestion(newQuestion);
                }
                else
                {
                    // A new question is numbered after the existing list, e.g. 5 questions give
                    // number 6.
                    newQuestion.QuestionNo = lstAssignmentQuestion.Count + 1;
                    newQuestion.SecurityKey = App.Member.SecurityKey;
                    res = await newQuestion.SaveTeacherChallengeQuestion(newQuestion);
                }
                // The result comes from the model's save or update call.
                if (res == true)
                {
                    await DisplayAlert(App.AppName, "Question saved successfully.", "Ok");
                    btnSubmit.IsEnabled = true;
                    // The current page is popped and ChallengeQB pushed, so the user lands on a
                    // fresh question list for the same challenge rather than on the previous page.
                    await Navigation.PopAsync();
                    await Navigation.PushAsync(new ChallengeQB(selectedAssignmentChallange));
                }
                else
                {
                    await DisplayAlert(App.AppName, "Question not saved successfully.", "Ok");
                    btnSubmit.IsEnabled = true;
                }
            }
            else
            {
                // The button was never disabled on this path, so nothing needs to be enabled
                // again.
                await DisplayAlert(App.AppName, "Please fill all red mark fields.", "Ok");
            }
        }
        catch (Exception ex)
        {
            // Reached, for example, when Convert.ToInt32 gets non-numeric text or a picked image
            // file cannot be read.
            ExceptionLog.SaveErrorLog(ex, App.Member, "NewTeacherChallengeQuestion.btnSubmit_Clicked");
            btnSubmit.IsEnabled = true;
            await DisplayAlert(App.AppName, "Question not saved successfully.", "Ok");
        }
    }

    private void btnEdit_Clicked(object sender, EventArgs e)
    {

    }

    private async void imgOption1_Clicked(object sender, EventArgs e)
    {
        try
        {
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo, "option1");
        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }

    private async void imgOption2_Clicked(object sender, EventArgs e)
    {
        try
        {
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo, "option2");
        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }

    private async void imgOption3_Clicked(object sender, EventArgs e)
    {
        try
        {
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo, "option3");
        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// A cancelled pick (null photo) changes nothing, so the pictures chosen earlier on this page
    /// are still uploaded on submit.
    /// </summary>
    private async Task LoadPhotoAsync(FileResult photo, string imgPhoto)
    {
        // Returns before touching any path field, so a previous pick for the same slot remains.
        if (photo == null)
        {
            return;
        }
        // Save the file into local storage
        var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

        // Both streams are disposed before the preview and path are set, so the file is fully
        // written when submit reads it.
        using (var stream = await photo.OpenReadAsync())
        using (var newStream = File.OpenWrite(newFile))
            await stream.CopyToAsync(newStream);

        // The key chooses which preview and which path field to update; a key outside these five
        // copies the file but records nothing.
        switch (imgPhoto)
        {
            case "question":
                imgQuestion.Source = ImageSource.FromFile(newFile);
                QuestionImagePath = newFile;
                break;
            case "option1":
                imgOption1.Source = ImageSource.FromFile(newFile);
                Option1ImagePath = newFile;
                break;
            case "option2":
                imgOption2.Source = ImageSource.FromFile(newFile);
                Option2ImagePath = newFile;
                break;
            case "option3":
                imgOption3.Source = ImageSource.FromFile(newFile);
                Option3ImagePath = newFile;
                break;
            case "option4":
                imgOption4.Source = ImageSource.FromFile(newFile);
                Option4ImagePath = newFile;
                break;
        }
    }
    /// <summary>
    /// Empty until a photo is picked for that slot; submit treats a non-empty value as a new
    /// picture to upload.
    /// </summary>
    string QuestionImagePath = "";
    string Option1ImagePath = "";
    string Option2ImagePath = "";
    string Option3ImagePath = "";
    string Option4ImagePath = "";
    /// <summary>
    /// Same flow as the other image handlers, filling the option 4 slot.
    /// </summary>
    private async void imgOption4_Clicked(object sender, EventArgs e)
    {
        try
        {
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo, "option4");
        }
        catch (FeatureNotSupportedException)
        {
        }
        catch (PermissionException)
        {
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
        }
    }
}

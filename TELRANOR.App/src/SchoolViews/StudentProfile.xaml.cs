/*
 * Shows a form for adding a student or editing an existing one, and saves it through the student
 * service. The constructor stores the student and section. OnAppearing loads the school's
 * languages and classes into the pickers and then fills the form from the student. Choosing a
 * class filters that school's sections into the section picker. Submit builds a new Student from
 * the form and any picked photo, calls update or save depending on whether a student was passed
 * in, and reports the result. Delete asks for confirmation, removes the student, and reopens the
 * class-wise list for the stored section.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace TELRANOR.App.Views.SchoolViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StudentProfile : ContentPage
{
    /// <summary>
    /// When the constructor receives null here, the page works in add mode: submit saves instead of
    /// updating.
    /// </summary>
    Student selectedStudent = new Student();
    School selectedSchool = new School();
    SchoolDataService schoolDataService = new SchoolDataService();
    StudentDataService studentDataService = new StudentDataService();
    /// <summary>
    /// Holds only the sections of the currently chosen class, in the same order as the section
    /// picker items, so a picker index maps directly into this list.
    /// </summary>
    List<SchoolDivision> lstSection = new List<SchoolDivision>();
    SchoolDivision selectedSection = new SchoolDivision();
    /// <summary>
    /// Stays empty until a photo is picked and copied into the cache; submit attaches a new photo
    /// only when this is non-empty.
    /// </summary>
    string photoImagePath="";
    #region StudentProfile
    public StudentProfile(Student selectedStudent, SchoolDivision selectedSection)
    {
        InitializeComponent();
        this.selectedStudent = selectedStudent;
        this.selectedSection = selectedSection;


    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // The school and language come from App.Member.SelectedStudent, not from the page's
            // own student. This fills the picker items before the selected indexes below are set.
            GetSchoolMaster(App.Member.SelectedStudent.School.SchoolId, App.Member.SelectedStudent.Language.LanguageId);
            // The delete button is shown only when a section was passed in, since that section is
            // needed to reopen the class list after removal.
            if (selectedSection == null)
            {
                btnDelete.IsVisible = false;
            }
            else
            {
                btnDelete.IsVisible = true;
            }
            if (selectedStudent != null)
            {
                txtFirstName.Text = selectedStudent.FirstName;
                txtMiddleName.Text=selectedStudent.MiddleName;
                txtLastName.Text=selectedStudent.LastName;
                // FindIndex returns -1 when the student's language is not in the school's list,
                // which leaves the picker with no selection.
                pickLanguage.SelectedIndex = selectedSchool.lstLanguage.FindIndex(a => a.LanguageId == selectedStudent.Language.LanguageId);
                // An empty file name shows the bundled gallery icon. Any other value is appended
                // to Setting.studentImageURI to load the stored photo.
                if (selectedStudent.PhotoFileName == "")
                {
                    btnPhoto.Source = "image_gallery.svg";
                }
                else
                {
                    btnPhoto.Source = Setting.studentImageURI + selectedStudent.PhotoFileName;

                }
                // Setting the class index raises pickClass_SelectedIndexChanged, which fills the
                // section picker and preselects the student's division.
                pickClass.SelectedIndex=selectedSchool.lstClass.FindIndex(a=>a.ClassId== selectedStudent.SchoolClass.ClassId);
            }


        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "StudentProfile.OnAppearing");
        }
    }
    private void GetSchoolMaster(long schoolId, long languageId)
    {
        try
        {
            selectedSchool = schoolDataService.GetSchoolMaster(App.Member.SecurityKey, schoolId, languageId);
            pickLanguage.ItemsSource = selectedSchool.lstLanguage.Select(x => x.LanguageName).ToArray();
            pickClass.ItemsSource = selectedSchool.lstClass.Select(x => x.ClassName).ToArray();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "StudentProfile.GetSchoolMaster");
        }
    }
    /// <summary>
    /// btnSubmit_Clicked code is used to save student info
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Middle name is optional. First name, last name and all three pickers must be set.
            if (!string.IsNullOrEmpty(txtFirstName.Text) && !string.IsNullOrEmpty(txtLastName.Text) && pickClass.SelectedIndex != -1 && pickSection.SelectedIndex != -1 && pickLanguage.SelectedIndex != -1)
            {
                // Disabled while the save runs so repeated taps cannot send the student twice.
                btnSubmit.IsEnabled = false;
                Student postObj = new Student();
                postObj.SecurityKey = App.Member.SecurityKey;
                postObj.Member = new Member();
                postObj.Member.MemberId = App.Member.MemberId;
                postObj.FirstName = txtFirstName.Text;
                postObj.MiddleName = txtMiddleName.Text;
                postObj.LastName = txtLastName.Text;
                postObj.Language = new Language();
                // Each picker index is used against the list that supplied its items: lstLanguage,
                // lstClass, and the filtered lstSection.
                postObj.Language.LanguageId = selectedSchool.lstLanguage[pickLanguage.SelectedIndex].LanguageId;

                postObj.SchoolDivision = new SchoolDivision();
                postObj.SchoolClass = new SchoolClass();
                postObj.SchoolClass.ClassId = selectedSchool.lstClass[pickClass.SelectedIndex].ClassId;
                postObj.SchoolDivision.DivisionId = lstSection[pickSection.SelectedIndex].DivisionId;
                // An existing student keeps its current photo name and ID; a new student starts
                // with an empty photo name.
                if (selectedStudent != null)
                {
                    postObj.StudentId = selectedStudent.StudentId;
                    if (selectedStudent.PhotoFileName == "")
                    {
                        postObj.PhotoFileName = "";
                    }
                    else
                    {
                        postObj.PhotoFileName = selectedStudent.PhotoFileName;
                    }
                }
                else
                {
                    postObj.PhotoFileName = "";
                }
                postObj.School = new School();
                postObj.School.SchoolId = selectedSchool.SchoolId;


                // A newly picked photo replaces that name with "s_" plus the current tick count,
                // for example ticks 123456 give "s_123456.jpg". Its bytes are read from the cached
                // copy.
                if (!string.IsNullOrEmpty(this.photoImagePath))
                {
                    postObj.PhotoFileName = "s_"+DateTime.Now.Ticks.ToString() + ".jpg";
                    postObj.Photo = File.ReadAllBytes(photoImagePath);
                }



                bool isComplete=false;
                // Update versus save is decided only by whether a student was passed to the
                // constructor.
                if (selectedStudent != null)
                {
                    isComplete = studentDataService.UpdateStudentMaster(postObj);
                }
                else
                {
                    isComplete = studentDataService.SaveStudent(postObj);
                    // For a new student the page is closed right after a successful save, before
                    // the result alert is shown.
                    if (isComplete)
                        await Navigation.PopAsync();
                }

                if (isComplete)
                {
                    await DisplayAlert(App.AppName, "Student information saved successfully.", "Ok");
                }
                else
                {
                    await DisplayAlert(App.AppName, "Student information not saved.", "Ok");
                }
                // Only reached after the save attempt; the catch block also re-enables the button
                // when an exception is thrown.
                btnSubmit.IsEnabled = true;
            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all required fields.", "Ok");
            }

        }
        catch (Exception ex)
        {
            // Any failure, including an index or file read error, is logged and reported to the
            // user as a failed save.
            ExceptionLog.SaveErrorLog(ex, App.Member, "StudentProfile.btnSubmit_Clicked");
            btnSubmit.IsEnabled = true;
            await DisplayAlert(App.AppName, "Student information not saved.", "Ok");
        }
    }
    private async Task LoadPhotoAsync(FileResult photo)
    {
        // canceled
        if (photo == null)
        {
            // A null result means the user cancelled. Clearing the path means submit keeps the
            // existing photo name and sends no new bytes.
            photoImagePath = null;
            return;
        }
        // save the file into local storage
        var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

        // Copies the picked image into the app cache under its own file name so submit can read it
        // later with File.ReadAllBytes.
        using (var stream = await photo.OpenReadAsync())
        using (var newStream = File.OpenWrite(newFile))
            await stream.CopyToAsync(newStream);
        

        btnPhoto.Source = ImageSource.FromFile(newFile);

        // Set only after the copy finishes, so submit never reads a partly written file.
        photoImagePath = newFile;
    }
    private async void btnImage_Clicked(object sender, EventArgs e)
    {

        try
        {
            // An unsupported device is ignored silently. Denied permission shows an alert. Any
            // other error is swallowed.
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo);
        }
        catch (FeatureNotSupportedException)
        {
                // Feature is not supported on the device
        }
        catch (PermissionException)
        {
            // Permissions not granted
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception)
        {
            // Other error has occurred.
        }

    }
    #endregion

    private void pickClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        // An index of -1 means no class is selected, so the section list is left unchanged.
        if(pickClass.SelectedIndex!=-1)
        {
            // Keeps only sections whose class ID matches the chosen class. For example, choosing a
            // class with ID 3 keeps just the class 3 sections.
            lstSection= selectedSchool.lstSection.Where(section => section.SchoolClass.ClassId ==
            selectedSchool.lstClass[pickClass.SelectedIndex].ClassId).ToList();
            pickSection.ItemsSource = lstSection.Select(a => a.DivisionName).ToArray();
            if (selectedStudent!=null)
            {
                // In edit mode this restores the student's division. The result is -1 when that
                // division does not belong to the chosen class.
                pickSection.SelectedIndex=lstSection.FindIndex(a=>a.DivisionId== selectedStudent.SchoolDivision.DivisionId);
            }
        }
    }

    private void btnDelete_Clicked(object sender, EventArgs e)
    {
        
        // The confirmation dialog and the navigation that follows run on the main thread.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            if (await DisplayAlert(App.AppName, "Are you sure to remove this student?", "yes", "no"))
            {
                selectedStudent.SecurityKey = App.Member.SecurityKey;

                var result=await selectedStudent.RemoveFromSchoolStaff(App.Member.SecurityKey, selectedStudent.StudentId);
                // A non-empty result is treated as a successful removal.
                if (result.Count>0)
                {

                    await DisplayAlert(App.AppName, "Student remove from your school.", "Ok");
                    // Pops this page and pushes a new ClasswiseStudents for the stored section, so
                    // the list shown is built again after the removal.
                    await Navigation.PopAsync();
                    await Navigation.PushAsync(new ClasswiseStudents(selectedSection));
                }
                else
                {
                    await DisplayAlert(App.AppName, "Student not remove from list.", "Ok");
                }
            }
        });
    }
}

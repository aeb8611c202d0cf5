/*
 * Lets the signed-in member edit the profile of App.Member.SelectedStudent and save it.
 * OnAppearing fills the pickers from lookup lists and preselects the stored values. The picker
 * event handlers reload divisions and learning media when the class or board changes.
 * btnSubmit_Clicked validates the form, builds a new Student from the picker indexes and the
 * stored lists, and calls one of two update services depending on the role. On success it reloads
 * the member, so App.Member and the selected student are replaced. Each list field must stay in
 * the same order as its picker's ItemsSource, because every selection is read back by
 * SelectedIndex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TELRANOR.App.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using TELRANOR.Core.Helper;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using TELRANOR.Core.Model.Task;

namespace TELRANOR.App.Views.UserProfile;

public partial class EditProfile : ContentPage
{
	SchoolDataService schoolDataService = new SchoolDataService();

    StudentDataService studentDataService = new StudentDataService();

    Utilities utilities = new Utilities();

    /// <summary>
    /// Path of a newly picked photo copied into the cache directory. Empty or null means no new
    /// photo was chosen, and submit then keeps the stored file name.
    /// </summary>
    string photoImagePath = "";

    /// <summary>
    /// Snapshot of App.Member.SelectedStudent taken in OnAppearing. Submit reads StudentId and
    /// PhotoFileName from it, and the division handler reads the stored DivisionId.
    /// </summary>
    private Student selectedStudent;

    private List<Language> lstLanguage = new List<Language>();

    private Core.Model.Gender gender = new Core.Model.Gender();
    private List<Core.Model.Gender> lstGender = new List<Core.Model.Gender>();

    private LearningMedium learningMedium= new LearningMedium();
    private List<LearningMedium> lstlearningMedium = new List<LearningMedium>();

    private SchoolClass standard = new SchoolClass();
    private List<SchoolClass> lstStandard = new List<SchoolClass>();

    private SchoolBoard schoolBoard = new SchoolBoard();
    private List<SchoolBoard> lstSchoolBoard = new List<SchoolBoard>();

    private SchoolDivision division = new SchoolDivision();
    /// <summary>
    /// Divisions for the currently chosen class. Its Count decides whether a division is required
    /// on submit and whether DivisionId is sent as 0.
    /// </summary>
    private List<SchoolDivision> lstDivision = new List<SchoolDivision>();

    public EditProfile()
	{
		InitializeComponent();
	}

    /// <summary>
    /// Runs each time the page appears, so lists and fields are reloaded from App.Member on every
    /// visit. Any exception is logged, and the fields filled so far stay as they are.
    /// </summary>
    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();

            selectedStudent = App.Member.SelectedStudent;

            //Language
            lstLanguage = Language.GetAppLanguage();
            pickLanguage.ItemsSource = lstLanguage.Select(x => x.LanguageName).ToArray();

            //Gender
            lstGender = gender.GetGender();
            pickGender.ItemsSource = lstGender.Select(x => x.GenderName).ToArray();

            // Board, standard and medium lists are fetched only for the Student role. For other roles
            // those pickers stay hidden and are not validated on submit.
            if (App.Member.SelectedStudent.Role.RoleId == (long)TELRANOR.Core.Enum.Lists.Role.Student)
            {
                // The media list is fetched for the student's stored board, not for the board
                // picker's current value. This happens before the board index is set below.
                lstlearningMedium = await learningMedium.GetLearningMedium(App.Member.SecurityKey, App.Member.SelectedStudent.SchoolBoard.BoardId);
                pickLearningMedium.ItemsSource = lstlearningMedium.Select(x => x.LearningMediumName).ToArray();

                lstSchoolBoard = await schoolBoard.GetBoard(App.Member.SecurityKey);
                pickBoard.ItemsSource = lstSchoolBoard.Select(x => x.BoardName).ToArray();

                lstStandard = await standard.GetAllStandard(App.Member.SecurityKey);
                pickStandard.ItemsSource = lstStandard.Select(x => x.ClassName).ToArray();

                // FindIndex returns -1 when the stored id is not in the list, which leaves the
                // picker empty and makes submit ask for a choice. Changing SelectedIndex raises
                // the picker's SelectedIndexChanged event, so any handler attached to it runs at
                // this point.
                pickBoard.SelectedIndex = lstSchoolBoard.FindIndex(a => a.BoardId == this.selectedStudent.SchoolBoard.BoardId);
                pickStandard.SelectedIndex = lstStandard.FindIndex(a => a.ClassId == this.selectedStudent.SchoolClass.ClassId);
                pickLearningMedium.SelectedIndex = lstlearningMedium.FindIndex(a => a.LearningMediumId == this.selectedStudent.LearningMedium.LearningMediumId);

                slStudentOption.IsVisible = true;
                slSchoolInfo.IsVisible = true;
            }
            else if (App.Member.SelectedStudent.Role.RoleId >= 18 && App.Member.SelectedStudent.Role.RoleId <= 22)
            {
                slSchoolInfo.IsVisible = true;
            }
           

            txtFirstName.Text = selectedStudent.FirstName;
            txtMiddleName.Text = selectedStudent.MiddleName;
            txtLastName.Text = selectedStudent.LastName;
            txtPincode.Text = selectedStudent.Pincode;

            // BirthDate is held as a string. A non-empty value such as "2010-05-14" is parsed with
            // Convert.ToDateTime. An empty value shows the date message and sets the picker to
            // today, and submit rejects that date until it is changed.
            if (selectedStudent.BirthDate != "")
            {
                lblDOBMsg.IsVisible = false;
                pickBirthDate.Date = Convert.ToDateTime(selectedStudent.BirthDate);
            }
            else
            {
                lblDOBMsg.IsVisible = true;
                pickBirthDate.Date = DateTime.Now;
            }

            txtPincode.Text = selectedStudent.Pincode;
            
            // An empty PhotoFileName shows the gallery placeholder image. Any other value is used
            // directly as the image source.
            if (selectedStudent.PhotoFileName == "")
            {
                btnPhoto.Source = "image_gallery.svg";
            }
            else
            {
                btnPhoto.Source = selectedStudent.PhotoFileName;
            }
            

            lblSchoolName.Text = selectedStudent.School.SchoolName;

            pickGender.SelectedIndex = lstGender.FindIndex(a => a.GenderId == selectedStudent.Gender.GenderId);
            pickLanguage.SelectedIndex = lstLanguage.FindIndex(a => a.LanguageId == selectedStudent.Language.LanguageId);
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.OnAppearing");
            return;
        }
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, showing one alert per tap. Only
    /// when every check passes is a new Student built and sent.
    /// </summary>
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        // A birth date equal to today's date counts as unset. This matches the default that
        // OnAppearing applies when no date is stored.
        if (this.pickBirthDate.Date == DateTime.Now.Date)
        {
            await DisplayAlert(App.AppName, "Please set your birth date.", "Ok");
            return;
        }
        if (string.IsNullOrWhiteSpace(this.txtFirstName.Text))
        {
            await DisplayAlert(App.AppName, "Please enter your first name.", "Ok");
            return;
        }
        if (string.IsNullOrWhiteSpace(this.txtLastName.Text))
        {
            await DisplayAlert(App.AppName, "Please enter your last name.", "Ok");
            return;
        }
        if (this.pickGender.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select gender.", "Ok");
            return;
        }
        if (string.IsNullOrWhiteSpace(this.txtPincode.Text))
        {
            await DisplayAlert(App.AppName, "Please enter pincode.", "Ok");
            return;
        }
        // The length must be exactly six characters, so "40001" fails here with five.
        if (this.txtPincode.Text.Length != 6)
        {
            await DisplayAlert(App.AppName, "Please enter pincode in 6 digit only.", "Ok");
            return;
        }
        if (this.pickLanguage.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select communication language.", "Ok");
            return;
        }
        if (App.Member.SelectedStudent.Role.RoleId == (long)TELRANOR.Core.Enum.Lists.Role.Student)
        {
            if (this.pickBoard.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select board.", "Ok");
                return;
            }
            if (this.pickStandard.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select standard.", "Ok");
                return;
            }
            if (this.pickLearningMedium.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select learning medium.", "Ok");
                return;
            }
            // A division is required only when the chosen class has divisions loaded into
            // lstDivision.
            if(lstDivision.Count > 0)
            {
                if (this.pickDivision.SelectedIndex == -1)
                {
                    await DisplayAlert(App.AppName, "Please select division.", "Ok");
                    return;
                }
            }
            
        }

        try
        {
            // The update is sent as a fresh Student rather than the edited snapshot. Each lookup
            // object carries only its id, taken from the list entry at the picker's SelectedIndex.
            Student student = new Student();
            student.SecurityKey = App.Member.SecurityKey;
            student.FirstName = this.txtFirstName.Text;
            student.MiddleName = this.txtMiddleName.Text;
            student.LastName = this.txtLastName.Text;
            student.Gender = new Core.Model.Gender();
            student.Gender.GenderId = lstGender[this.pickGender.SelectedIndex].GenderId;
            // The date is sent in the fixed "yyyy-MM-dd" form, for example 14 May 2010 becomes
            // "2010-05-14".
            student.BirthDate = this.pickBirthDate.Date.Value.ToString("yyyy-MM-dd");
            student.Pincode = this.txtPincode.Text;
            student.Language = new Language();
            student.Language.LanguageId = lstLanguage[this.pickLanguage.SelectedIndex].LanguageId;
            if (App.Member.SelectedStudent.Role.RoleId == (long)TELRANOR.Core.Enum.Lists.Role.Student)
            {
                student.SchoolBoard = new SchoolBoard();
                student.SchoolBoard.BoardId = lstSchoolBoard[this.pickBoard.SelectedIndex].BoardId;
                student.SchoolClass = new SchoolClass();
                student.SchoolClass.ClassId = lstStandard[this.pickStandard.SelectedIndex].ClassId;
                student.SchoolDivision = new SchoolDivision();
                // With no divisions for the class, DivisionId is sent as 0. Otherwise the selected
                // division's id is sent, and the earlier check guarantees an index exists.
                if(lstDivision.Count > 0)
                {
                    student.SchoolDivision.DivisionId = lstDivision[this.pickDivision.SelectedIndex].DivisionId;
                }
                else
                {
                    student.SchoolDivision.DivisionId = 0;
                }       
                student.LearningMedium= new LearningMedium();
                student.LearningMedium.LearningMediumId = lstlearningMedium[this.pickLearningMedium.SelectedIndex].LearningMediumId;
            }
            
            student.StudentId = selectedStudent.StudentId;

            // Stored names are reduced to the bare file name with Path.GetFileName, so a full path
            // or URL is cut down to its last segment.
            if(selectedStudent.PhotoFileName == "")
            {
                student.PhotoFileName = "";
            }
            else
            {
                student.PhotoFileName = Path.GetFileName(selectedStudent.PhotoFileName);
            }

            // A new photo gets a unique name from the current tick count, for example
            // "s_638400000000000000.jpg". Its bytes are read from the cached copy made in
            // LoadPhotoAsync.
            if (!string.IsNullOrEmpty(photoImagePath))
            {         
                student.PhotoFileName = "s_" + DateTime.Now.Ticks.ToString() + ".jpg";
                student.Photo = File.ReadAllBytes(photoImagePath);
            }
            else
            {
                student.PhotoFileName = Path.GetFileName(selectedStudent.PhotoFileName);
            }

            bool update = false;

            // Students (Role.Student) go through the student master update, which also carries
            // board, class, division and medium. Everyone else only updates the shared personal
            // fields.
            if(App.Member.SelectedStudent.Role.RoleId == (long)TELRANOR.Core.Enum.Lists.Role.Student)
            {
               update = studentDataService.UpdateStudentMaster(student);
            }
            else
            {
               update = studentDataService.UpdateUserInfo(student);
            }
            

            // After a successful save, the member is fetched again by id. The current SecurityKey
            // is copied onto the fetched member before it replaces App.Member. The same student is
            // then reselected by StudentId, and FirstOrDefault yields null if that id is no longer
            // in lstStudent.
            if (update)
            {
                await DisplayAlert(App.AppName, "Profile information updated successfully.", "Ok");
                MemberDataService memberDataService = new MemberDataService();
                Member member = memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                member.SecurityKey = App.Member.SecurityKey;
                App.Member = member;
                App.Member.SelectedStudent = App.Member.lstStudent.Where(x => x.StudentId == this.selectedStudent.StudentId).FirstOrDefault();
            }
            else
            {
                await DisplayAlert(App.AppName, "Profile information not updated. Please contact 0000 000000", "Ok");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnSubmit_Clicked");
        }
    }

    /// <summary>
    /// Copies the picked image into the app cache under its own file name, and File.Create
    /// overwrites an existing file with that name. The button image and photoImagePath change only
    /// after the copy finishes, so a failed copy keeps the previous choice.
    /// </summary>
    async Task LoadPhotoAsync(FileResult photo)
    {
        try
        {
            // canceled
            if (photo == null)
            {
                // A cancelled pick clears any earlier choice, so submit falls back to the stored
                // photo name.
                photoImagePath = null;
                return;
            }

            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.Create(newFile))
                await stream.CopyToAsync(newStream);

            btnPhoto.Source = ImageSource.FromFile(newFile);

            photoImagePath = newFile;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.LoadPhotoAsync");
        }
    }

    /// <summary>
    /// Opens the system photo picker and hands the result to LoadPhotoAsync. A denied permission
    /// shows an alert, while an unsupported device or any other error is only logged.
    /// </summary>
    private async void btnImage_Clicked(object sender, EventArgs e)
    {
        try
        {
            var photo = await MediaPicker.PickPhotoAsync();
            await LoadPhotoAsync(photo);
        }
        catch (FeatureNotSupportedException fnsEx)
        {
            ExceptionLog.SaveErrorLog(fnsEx, App.Member, "EditProfile.btnImage_Clicked");
        }
        catch (PermissionException)
        {
            await DisplayAlert("No Camera", "Permissions not granted.", "OK");
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnImage_Clicked");
        }
    }

    /// <summary>
    /// Reloads divisions for the chosen class within the student's school. The stored division is
    /// preselected only when its id is positive. If the list is empty, the division picker is
    /// hidden and submit stops asking for a division.
    /// </summary>
    private async void pickerStandard_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (this.pickStandard.SelectedIndex != -1)
            {
                lstDivision = await division.GetDivisionByStandardId(App.Member.SecurityKey, lstStandard[pickStandard.SelectedIndex].ClassId, App.Member.SelectedStudent.School.SchoolId);
                pickDivision.ItemsSource = lstDivision.Select(x => x.DivisionName).ToArray();
                if (lstDivision.Count > 0)
                {
                    pickDivision.IsVisible = true;
                    if (this.selectedStudent.SchoolDivision.DivisionId > 0)
                    {
                        this.pickDivision.SelectedIndex = lstDivision.FindIndex(a => a.DivisionId == selectedStudent.SchoolDivision.DivisionId);
                    }
                }
                else
                {
                    pickDivision.IsVisible = false;
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.pickerStandard_SelectedIndexChanged");
        }
    }

    /// <summary>
    /// Disables the button before starting the task generation, so further taps have no effect.
    /// Nothing in this method turns it back on, even after an error.
    /// </summary>
    private async void btnChangeSchool_Clicked(object sender, EventArgs e)
    {
        try
        {
            this.btnChangeSchool.IsEnabled = false;
            var selectedStudent = App.Member.SelectedStudent;
            StudentTask studentTask = new StudentTask();
            // Generation is triggered with the key "defineLanguage" for the current selected
            // student, passing that student's language and role ids and an empty final argument.
            await studentTask.GenerateTaskOnTrigger(selectedStudent.StudentId, selectedStudent.Language.LanguageId, "defineLanguage", selectedStudent.Role.RoleId, "");
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.btnChangeSchool_Clicked");
            return;
        }
    }

    /// <summary>
    /// Replaces the learning medium options with those of the newly chosen board. lstlearningMedium
    /// is swapped at the same moment, keeping it in step with the picker that submit indexes into.
    /// </summary>
    private async void pickBoard_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (this.pickBoard.SelectedIndex != -1)
            {
                lstlearningMedium = await learningMedium.GetLearningMedium(App.Member.SecurityKey, lstSchoolBoard[this.pickBoard.SelectedIndex].BoardId);
                pickLearningMedium.ItemsSource = lstlearningMedium.Select(x => x.LearningMediumName).ToArray();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "EditProfile.pickBoard_SelectedIndexChanged");
        }
    }
}

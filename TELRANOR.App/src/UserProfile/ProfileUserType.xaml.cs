/*
 * Lets the signed-in member set the selected student's profile type and, for a student, a board
 * and class, then saves it and closes the modal page. Each time the page appears, it loads school
 * 1's master data in the student's language, fills the class picker from that school's class list
 * and adds the fixed type and board options. Choosing the second type option shows the class and
 * board pickers, and any other choice hides them. Submitting sends a Student record through the
 * student service, and on success clears the local cache, reloads the member and replaces
 * App.Member before popping the page.
 */
namespace TELRANOR.App.Views.UserProfile;

using System.Collections.Generic;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using MonkeyCache.FileStore;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProfileUserType : ContentPage
{
    List<School> lstSchool = new List<School>();
    SchoolDataService schoolDataService = new SchoolDataService();
    StudentDataService studentDataService = new StudentDataService();
    MemberDataService memberDataService = new MemberDataService();
    List<SchoolDivision> lstSection = new List<SchoolDivision>();
    /// <summary>
    /// Holds the school returned by GetSchoolMaster; btnSubmit_Clicked indexes its lstClass with
    /// the class picker's index, so the picker's items must stay in the same order as that list.
    /// </summary>
    School selectedSchool = new School();
    public ProfileUserType()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Loads school 1 in the language of the currently selected student, so App.Member and its
        // SelectedStudent must be set before this page is shown.
        GetSchoolMaster(1, App.Member.SelectedStudent.Language.LanguageId);
    }

    /// <summary>
    /// Gets the school master.
    /// </summary>
    /// <param name="schoolId">The school identifier.</param>
    /// <param name="languageId">The language identifier.</param>
    private void GetSchoolMaster(long schoolId, long languageId)
    {
        try
        {
            // Both pickers start hidden, and pickStudentType_SelectedIndexChanged shows them only
            // for the student type.
            pickStandard.IsVisible = false;
            pickBoard.IsVisible = false;

            selectedSchool = schoolDataService.GetSchoolMaster(App.Member.SecurityKey, schoolId, languageId);
            // Class names are projected in list order, so picker index 2 maps to
            // selectedSchool.lstClass[2].
            pickStandard.ItemsSource = (from x in selectedSchool.lstClass
                                        select x.ClassName).ToArray();

            pickStudentType.Items.Add("Parent");
            pickStudentType.Items.Add("Student");
            pickStudentType.Items.Add("College Student");
            pickStudentType.Items.Add("Teacher");
            pickStudentType.Items.Add("Principal");
            pickStudentType.Items.Add("None of Above");
            // Selecting index 0 (Parent) raises SelectedIndexChanged, which keeps the class and
            // board pickers hidden.
            pickStudentType.SelectedIndex = 0;
            
            pickBoard.Items.Add("State Board");
            pickBoard.Items.Add("State Board (Semi English)");
            pickBoard.Items.Add("CBSC");
            pickBoard.Items.Add("ICSE");
        }
        catch (Exception ex)
        {
            // Any failure is logged and swallowed, leaving the pickers with whatever was set
            // before the exception.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ProfileUserType.GetSchoolMaster");
        }
    }

    /// <summary>
    /// Handles the Clicked event of the btnSubmit control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            if ((pickStudentType.SelectedIndex != -1))
            {
                Student student = new Student();
                student.SecurityKey = App.Member.SecurityKey;
                student.StudentId = App.Member.SelectedStudent.StudentId;
                student.StudentType = pickStudentType.SelectedItem.ToString();

                // Only the Student type needs a board and class, and this text must match the item
                // added in GetSchoolMaster.
                if (student.StudentType == "Student")
                {
                    if (pickBoard.SelectedIndex != -1 && pickStandard.SelectedIndex != -1)
                    {
                        student.SchoolBoard.BoardName = pickBoard.SelectedItem.ToString();
                        student.SchoolClass = new SchoolClass();
                        // The class id comes from the school's list at the picker's index rather
                        // than from the displayed name.
                        student.SchoolClass.ClassId = selectedSchool.lstClass[pickStandard.SelectedIndex].ClassId;
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Please select standard and board.", "Ok");
                        return;
                    }
                }
                else
                {
                    // Other types send an empty board name and class id 0.
                    student.SchoolBoard.BoardName = "";
                    student.SchoolClass = new SchoolClass();
                    student.SchoolClass.ClassId = 0;
                }

                bool isUpdated = studentDataService.UpdateStudentMaster(student);
                if (isUpdated)
                {
                    try
                    {
                        // The whole MonkeyCache barrel is emptied so that later reads fetch data
                        // reflecting the update.
                        Barrel.Current.EmptyAll();
                        Member member = new MemberDataService().GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                        if (member != null)
                        {
                            // The reloaded member takes the current security key before it
                            // replaces App.Member.
                            member.SecurityKey = App.Member.SecurityKey;
                            App.Member = member;
                            // If the member cannot be reloaded, the page stays open and no message
                            // is shown.
                            await Navigation.PopModalAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionLog.SaveErrorLog(ex, App.Member, "ProfileUserType.btnSubmit_Clicked1");
                    }
                }
                else
                {
                    await DisplayAlert(App.AppName, "Information not updated successfully. Please try again.", "OK");
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all required fields.", "Ok");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ProfileUserType.btnSubmit_Clicked2");
        }
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the pickStudentType control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void pickStudentType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (pickStudentType.SelectedIndex != -1)
        {
            // Index 1 is Student in the list added by GetSchoolMaster, so this check and the text
            // check in btnSubmit_Clicked both depend on that order.
            if(pickStudentType.SelectedIndex == 1)
            {
                pickStandard.IsVisible = true;
                pickBoard.IsVisible = true;
            }
            else
            {
                pickStandard.IsVisible = false;
                pickBoard.IsVisible = false;
            }
        }
        else
        {
            pickStandard.IsVisible = false;
            pickBoard.IsVisible = false;
        }
    }

    /// <summary>
    /// Handles the Clicked event of the btnCancle control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private async void btnCancle_Clicked(object sender, EventArgs e)
    {
        // Closes the modal without saving anything.
        await Navigation.PopModalAsync();
    }
}

/*
 * Creates or edits one class section of a school. OnAppearing loads the school's classes, learning
 * mediums and boards and fills three pickers with their names. When a section is passed in, it
 * also preselects that section's values and relabels the submit button. btnSubmit_Clicked maps the
 * picker indexes back into the same lists, so it needs OnAppearing to have filled the school field
 * first. It then calls Save or Update and reopens SchoolMaster.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.SchoolViews;

public partial class NewClassSection : ContentPage
{
    List<SchoolStaff> lstStaff = new List<SchoolStaff>();
    SchoolStaff schoolStaff = new SchoolStaff();
    School school = new School();
    private SchoolDataService schoolDataService = new SchoolDataService();
    /// <summary>
    /// Null means a new section is being created; otherwise this is the section being edited, and
    /// both OnAppearing and btnSubmit_Clicked branch on it.
    /// </summary>
    private SchoolDivision selectedSection;
    private School selectedSchool = new School();
    public NewClassSection(SchoolDivision classSection, School selectedSchool)
    {
        InitializeComponent();
        selectedSection = classSection;
        this.selectedSchool = selectedSchool;
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            school = schoolDataService.GetSchoolMaster(App.Member.SecurityKey, selectedSchool.SchoolId, App.Member.SelectedStudent.Language.LanguageId);
            lstStaff = await schoolStaff.GetTeacherBySchoolId(App.Member.SecurityKey, selectedSchool.SchoolId);
            // Each picker lists names in the same order as its source list, so a picker's
            // SelectedIndex is also the index into that list when submitting.
            pickClass.ItemsSource = school.lstAllClasses.Select(x => x.ClassName).ToArray();
            pickMedium.ItemsSource = school.lstLearningMedium.Select(x => x.LearningMediumName).ToArray();
            pickBoard.ItemsSource = school.lstBoard.Select(x => x.BoardName).ToArray();

            if (selectedSection != null)
            {
                txtSectionName.Text = selectedSection.DivisionName;
                txtStudentCapacity.Text = selectedSection.StudentCapacity.ToString();
                // FindIndex returns -1 when no match exists, which leaves the picker unselected,
                // so submit then shows the fill-in alert.
                pickClass.SelectedIndex = school.lstAllClasses.FindIndex(c => c.ClassId == selectedSection.SchoolClass.ClassId);
                pickMedium.SelectedIndex = school.lstLearningMedium.FindIndex(c => c.LearningMediumId == selectedSection.LearningMedium.LearningMediumId);
                pickBoard.SelectedIndex = school.lstBoard.FindIndex(c => c.BoardId == selectedSection.SchoolBoard.BoardId);
                btnSubmit.Text = "Update";
            }

        }
        catch (Exception ex)
        {
            // A failure here is only logged, and the page keeps whatever was filled before the
            // exception.
            ExceptionLog.SaveErrorLog(ex, App.Member, "NewClassSection.OnAppearing");
        }
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Stores ClassMaster under the tab preference key each time the page is left, whether or
        // not anything was saved.
        Preferences.Set("tab", "ClassMaster");
    }
    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            SchoolDivision division = new SchoolDivision();

            // An empty name or capacity, or any picker at -1, shows the fill-in alert. The
            // capacity is checked only for emptiness, so text such as 12a reaches Convert.ToInt32,
            // throws, and is logged by the catch with no alert.
            if (!string.IsNullOrEmpty(txtSectionName.Text) && !string.IsNullOrEmpty(txtStudentCapacity.Text) && pickClass.SelectedIndex != -1 && pickMedium.SelectedIndex != -1 && pickBoard.SelectedIndex != -1)
            {
                if (selectedSection == null)
                {
                    if (await division.Save(App.Member.SecurityKey, school.lstAllClasses[pickClass.SelectedIndex].ClassId, txtSectionName.Text, Convert.ToInt32(txtStudentCapacity.Text), school.lstLearningMedium[pickMedium.SelectedIndex].LearningMediumId, 0, school.SchoolId, 44, school.lstBoard[pickBoard.SelectedIndex].BoardId))
                    {
                        await DisplayAlert(App.AppName, "Class and devision added successfully.", "Ok");
                        // Pops this page and pushes a newly constructed SchoolMaster for the
                        // student's school.
                        await Navigation.PopAsync();
                        await Navigation.PushAsync(new SchoolMaster(App.Member.SelectedStudent.School));
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Class section/devision not added successfully. Please contact on 555-0100", "Ok");
                    }
                }
                else
                {
                    // Takes the same arguments as Save, plus the edited section's DivisionId in
                    // second place.
                    if (await division.Update(App.Member.SecurityKey, selectedSection.DivisionId, school.lstAllClasses[pickClass.SelectedIndex].ClassId, txtSectionName.Text, Convert.ToInt32(txtStudentCapacity.Text), school.lstLearningMedium[pickMedium.SelectedIndex].LearningMediumId, 0, school.SchoolId, 44, school.lstBoard[pickBoard.SelectedIndex].BoardId))
                    {
                        await DisplayAlert(App.AppName, "Class section/devision updated successfully.", "Ok");
                        await Navigation.PopAsync();
                        await Navigation.PushAsync(new SchoolMaster(App.Member.SelectedStudent.School));
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Class section/devision not updated successfully. Please contact on 555-0100", "Ok");
                    }
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all information", "Ok");
            }
        }
        catch (Exception ex)
        {
            // Errors from saving or navigation are logged under this method's name, and the user
            // sees no message.
            ExceptionLog.SaveErrorLog(ex, App.Member, "NewClassSection.btnSubmit_Clicked");
        }
    }
}

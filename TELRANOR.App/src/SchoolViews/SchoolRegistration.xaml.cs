/*
 * Registers a school from a form page. Each time the page appears, it fills the school type
 * picker, loads language and board lists from the school master of the member's selected student,
 * and loads districts using the member's security key. On submit, it checks the required fields,
 * builds a School with a principal and one or two coordinators as staff, and awaits its Save,
 * closing the page on success. Submit reads the stored lists by picker index, so their order must
 * match the picker items.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.SchoolViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SchoolRegistration : ContentPage
{
    /// <summary>
    /// Its lstLanguage and lstBoard are read by position on submit, matching the pickLanguage and
    /// pickBoard indexes.
    /// </summary>
    School selectedSchool = new School();
    SchoolDataService schoolDataService = new SchoolDataService();
    District district = new District();
    List<District> lstDistricts = new List<District>();

    public SchoolRegistration()
    {
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // OnAppearing runs every time the page comes back into view, so the items are cleared
            // first to avoid duplicates, and index 0 preselects the first type.
            pickSchoolType.Items.Clear();
            pickSchoolType.Items.Add("Scholar School");
            pickSchoolType.Items.Add("Galravo School");
            pickSchoolType.Items.Add("Galravo School (Teacher Control)");
            pickSchoolType.SelectedIndex = 0;
            // This runs synchronously before the district request is awaited; a failure here is
            // logged inside GetSchoolMaster, and the district list still loads.
            GetSchoolMaster(App.Member.SelectedStudent.School.SchoolId, App.Member.SelectedStudent.Language.LanguageId);

            lstDistricts = await district.GetDistrict(App.Member.SecurityKey);
            pickDistrict.ItemsSource = lstDistricts.Select(x => x.DistrictName).ToList();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "SchoolRegistration.OnAppearing");
        }
    }

    private void GetSchoolMaster(long schoolId, long languageId)
    {
        try
        {
            // The returned School replaces selectedSchool, so submit uses the language and board
            // lists from this latest call.
            selectedSchool = schoolDataService.GetSchoolMaster(App.Member.SecurityKey, schoolId, languageId);
            pickLanguage.ItemsSource = selectedSchool.lstLanguage.Select(x => x.LanguageName).ToArray();
            pickBoard.ItemsSource = selectedSchool.lstBoard.Select(x => x.BoardName).ToArray();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "SchoolRegistration.GetSchoolMaster");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Every text field except the second coordinator's must be non-empty, and all four
            // pickers need a selection; a field holding only spaces still passes.
            if (!string.IsNullOrEmpty(txtSchoolName.Text) && !string.IsNullOrEmpty(txtUDISENo.Text) && !string.IsNullOrEmpty(txtAddress.Text) && !string.IsNullOrEmpty(txtPincode.Text)
            && !string.IsNullOrEmpty(txtEmail.Text) && !string.IsNullOrEmpty(txtTotalStudents.Text) && !string.IsNullOrEmpty(txtPrincipalName.Text) && !string.IsNullOrEmpty(txtPrincipalContactNo.Text) && !string.IsNullOrEmpty(txtCoordinator1Name.Text) && !string.IsNullOrEmpty(txtCoordinator1ContactNo.Text) && pickDistrict.SelectedIndex != -1 && pickLanguage.SelectedIndex != -1 && pickBoard.SelectedIndex != -1 && pickSchoolType.SelectedIndex != -1)
            {
                School school = new School();
                school.SecurityKey = App.Member.SecurityKey;
                school.SchoolName = txtSchoolName.Text;
                school.UDISENo = txtUDISENo.Text;
                school.Address1 = txtAddress.Text;
                school.Pincode = new Pincode();
                school.Pincode.PincodeNumber = txtPincode.Text;
                school.Email = txtEmail.Text;
                school.TotalStudents = txtTotalStudents.Text;
                // The language id is cast to the core Language enum; for example, picker index 1
                // takes the second entry of selectedSchool.lstLanguage.
                school.DataLanguage = (TELRANOR.Core.Enum.Lists.Language)selectedSchool.lstLanguage[pickLanguage.SelectedIndex].LanguageId;
                school.SchoolBoard = new SchoolBoard();
                school.SchoolBoard.BoardId = selectedSchool.lstBoard[pickBoard.SelectedIndex].BoardId;
                school.District = new District();
                school.District.DistrictId = lstDistricts[pickDistrict.SelectedIndex].DistrictId;

                // The picker order decides the membership type: index 0 gives 4, index 1 gives 5
                // and index 2 gives 6.
                switch (pickSchoolType.SelectedIndex)
                {
                    case 0: school.MembershipType = 4; break;
                    case 1: school.MembershipType = 5; break;
                    case 2: school.MembershipType = 6; break;
                }

                school.lstStaff = new List<Student>();
                Student principal = new Student();
                principal.Role = new Role();
                principal.Role.RoleId = (long)TELRANOR.Core.Enum.Lists.Role.Principal;
                principal.FirstName = txtPrincipalName.Text;
                principal.MobileNo = txtPrincipalContactNo.Text;
                school.lstStaff.Add(principal);
                Student coordinator = new Student();
                coordinator.Role = new Role();
                // Both coordinator entries use role id 18, while the principal takes its id from
                // the Role enum.
                coordinator.Role.RoleId = 18;
                coordinator.FirstName = txtCoordinator1Name.Text;
                coordinator.MobileNo = txtCoordinator1ContactNo.Text;
                school.lstStaff.Add(coordinator);

                // The second coordinator is optional and is added only when its name has non-blank
                // text; its contact number is copied without a check.
                if (!string.IsNullOrWhiteSpace(txtCoordinator2Name.Text))
                {
                    Student coordinator2 = new Student();
                    coordinator2.Role = new Role();
                    coordinator2.Role.RoleId = 18;
                    coordinator2.FirstName = txtCoordinator2Name.Text;
                    coordinator2.MobileNo = txtCoordinator2ContactNo.Text;
                    school.lstStaff.Add(coordinator2); ;
                }
                school.SecurityKey = App.Member.SecurityKey;
                // Only a true result closes the page; false shows a failure alert and leaves the
                // form filled so it can be sent again.
                if (await school.Save(school))
                {
                    await DisplayAlert(App.AppName, "School registered successfully.", "Ok");
                    await Navigation.PopAsync();
                }
                else
                    await DisplayAlert(App.AppName, "School registration not done. Please call 90000 00000", "Ok");
            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all required fields.", "Ok");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "SchoolRegistration.btnSubmit_Clicked");
        }
    }

    private void pickBoard_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
}

/*
 * A page for adding a new staff member to a school, or editing one that is passed in. The
 * constructor stores the staff member, which is null for a new entry, and the school. OnAppearing
 * loads the school's master data and, when editing, fills the entry fields. The submit handler
 * checks the fields, then calls Save or Update on a new SchoolStaff and reopens SchoolMaster on
 * success. Errors in loading and submitting are written to ExceptionLog and never shown to the
 * user.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.SchoolViews;

public partial class NewStaff : ContentPage
{
    /// <summary>
    /// When this is null the page creates a new staff member; otherwise it fills the fields and
    /// sends an update.
    /// </summary>
    SchoolStaff selectedStaff;
    School school = new School();

    SchoolDataService schoolDataService = new SchoolDataService();
    School selectedSchool = new School();
    public NewStaff(SchoolStaff staff, School selectedSchool)
	{
		InitializeComponent();
        selectedStaff = staff;
        this.selectedSchool = selectedSchool;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // If this call throws, the catch skips both the prefill and the focus, so the page
            // opens empty.
            school = schoolDataService.GetSchoolMaster(App.Member.SecurityKey, selectedSchool.SchoolId, App.Member.SelectedStudent.Language.LanguageId);
            if(selectedStaff != null)
            {
                txtFirstName.Text = selectedStaff.FirstName;
                txtLastName.Text = selectedStaff.LastName;
                txtMobileNo.Text = selectedStaff.MobileNo;
                btnSubmit.Text = "Update";
            }
            txtFirstName.Focus();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "NewStaff.OnAppearing");
        }
    }

    private void pickerRole_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // This runs every time the page is left, whether or not anything was submitted.
        Preferences.Set("tab", "StaffMaster");
    }

    private void pickGender_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            SchoolStaff staff = new SchoolStaff();
            // Whitespace-only names pass this check because it uses IsNullOrEmpty. Length counts
            // characters, not digits, so "12345-6789" (10 characters) is accepted, while "98765"
            // (5 characters) falls through to the "fill all information" alert.
            if (!string.IsNullOrEmpty(txtFirstName.Text) && !string.IsNullOrEmpty(txtLastName.Text) && !string.IsNullOrEmpty(txtMobileNo.Text) && txtMobileNo.Text.Length == 10)
            {
                if (selectedStaff == null)
                {
                    // The staff object is only a carrier for this call, and the fixed arguments
                    // are passed as written.
                    if (await staff.Save(App.Member.SecurityKey, txtFirstName.Text,"", txtLastName.Text, 4, "", 0, 21, 0, "", "", "", txtMobileNo.Text, "", "", selectedSchool.SchoolId))
                    {
                        await DisplayAlert(App.AppName, "Staff member added successfully.", "Ok");
                        await Navigation.PopAsync();
                        // The reopened SchoolMaster is built from the selected student's school,
                        // not from selectedSchool.
                        await Navigation.PushAsync(new SchoolMaster(App.Member.SelectedStudent.School));
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Staff member not added successfully. Please contact on 5550100199", "Ok");
                    }
                }
                else
                {
                    // Editing reuses selectedStaff.StaffId, but the other fields come from the
                    // text boxes and a new SchoolStaff.
                    if (await staff.Update(App.Member.SecurityKey, selectedStaff.StaffId, txtFirstName.Text, "", txtLastName.Text, 4, "", 0, 21, 0, "", "", "", txtMobileNo.Text, "", "", false, selectedSchool.SchoolId))
                    {
                        await DisplayAlert(App.AppName, "Staff information updated successfully.", "Ok");
                        await Navigation.PopAsync();
                        await Navigation.PushAsync(new SchoolMaster(App.Member.SelectedStudent.School));
                    }
                    else
                    {
                        await DisplayAlert(App.AppName, "Staff information not updated successfully. Please contact on 5550100199", "Ok");
                    }
                }
            }
            else
            {
                await DisplayAlert(App.AppName, $"Please fill all information", "Ok");
            }
        }
        catch (Exception ex)
        {
            // An exception thrown after an alert has been shown is only logged, so the user may
            // see no result.
            ExceptionLog.SaveErrorLog(ex, App.Member, "NewStaff.btnSubmit_Clicked");
        }
    }
}

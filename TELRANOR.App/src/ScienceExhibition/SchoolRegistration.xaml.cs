/*
 * Shows a school registration form and either creates a new school record or updates an existing
 * one. When the page appears, it looks up the school by id if one was given, and a found school
 * fills the form and switches the submit button into update mode. Submitting checks the required
 * fields and the lengths of the mobile numbers, then calls Save when no school is loaded or Update
 * otherwise. Loading, saving and updating all pass the current member's security key, and
 * exceptions are logged through ExceptionLog.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.ScienceExhibition;
using Microsoft.Maui.Controls;

namespace TELRANOR.App.Views.ScienceExhibition;

public partial class SchoolRegistration : ContentPage
{
    /// <summary>
    /// The submit handler calls Save when this is null and Update otherwise; OnAppearing resets it
    /// to null before each lookup.
    /// </summary>
    SchoolReg selectedSchool = new SchoolReg();
    TELRANOR.Core.Model.Competition.CompetitionActivity selectedCompetition = new TELRANOR.Core.Model.Competition.CompetitionActivity();
    /// <summary>
    /// Zero or below skips the lookup in OnAppearing, so the form stays empty for a new
    /// registration.
    /// </summary>
    long selectedSchoolId = 0;
    /// <summary>
    /// Handed to Save as the file content along with the generated .pdf file name.
    /// </summary>
    byte[] bytefileData;
    /// <summary>
    /// Compared with "Dashboard" in OnAppearing to decide whether the submit button is hidden.
    /// </summary>
    string callFrom = "";
    public SchoolRegistration(long schoolId,string callFrom, TELRANOR.Core.Model.Competition.CompetitionActivity selectedCompetition)
	{
		InitializeComponent();
        this.selectedSchoolId = schoolId;
        this.callFrom = callFrom;
        this.selectedCompetition = selectedCompetition;

    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            SchoolReg s = new SchoolReg();
            // Cleared first so that, when no id was given, the page stays in new-registration
            // mode.
            selectedSchool = null;
            if (selectedSchoolId > 0)
            {
                var data = await s.GetSchoolById(App.Member.SecurityKey, this.selectedSchoolId);
                // Only the first element of the returned collection is used.
                selectedSchool = data[0];
            }
            // The panel and message visibility change only when a school was loaded; otherwise the
            // controls keep their current state.
            if (selectedSchool != null)
            {
                slPersonalInfo.IsVisible = true;
                msg1.IsVisible = false;
                this.txtSchoolName.Text = selectedSchool.SchoolName;
                this.txtSchoolAddress.Text = selectedSchool.SchoolAddress;
                this.txtSchoolTown.Text = selectedSchool.SchoolTown;
                this.txtPrincipalName.Text = selectedSchool.PrincipalName;
                this.txtPrincipalMobileNo.Text = selectedSchool.PrincipalMobileNo;
                this.txtSciTeacherName1.Text = selectedSchool.SciTeacherName1;
                this.txtSciTeacherMobile1.Text = selectedSchool.SciTeacherMobileNo1;
                this.txtSciTeacherName2.Text = selectedSchool.SciTeacherName2;
                this.txtSciTeacherMobile2.Text = selectedSchool.SciTeacherMobileNo2;
                this.txtEmail.Text = selectedSchool.Email;
                this.txtSchoolPincode.Text = selectedSchool.SchoolPincode;
                this.txtSchoolTown.Text = selectedSchool.SchoolTown;
                this.txtUDISENo.Text = selectedSchool.UdiseNo;
                // When called from the dashboard, the form can be viewed but not submitted.
                // Elsewhere the button only gets a new label; the click handler picks Update
                // because selectedSchool is set, not because of the label.
                if (callFrom == "Dashboard")
                    this.btnSubmit.IsVisible = false;
                else
                    this.btnSubmit.Text = "Update";
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "SchoolRegistration.OnAppearing");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            SchoolReg school = new SchoolReg();

            // The second teacher's name and mobile and the UDISE number are optional; every other
            // field must hold non-blank text.
            if (!string.IsNullOrWhiteSpace(txtSchoolName.Text) && !string.IsNullOrWhiteSpace(txtSchoolAddress.Text) && !string.IsNullOrWhiteSpace(txtSchoolTown.Text) && !string.IsNullOrWhiteSpace(txtSchoolPincode.Text) && !string.IsNullOrWhiteSpace(txtPrincipalName.Text) && !string.IsNullOrWhiteSpace(txtPrincipalMobileNo.Text) && !string.IsNullOrWhiteSpace(txtSciTeacherName1.Text) && !string.IsNullOrWhiteSpace(txtSciTeacherMobile1.Text) && !string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                // Only the character count is checked, not whether each character is a digit.
                if (txtPrincipalMobileNo.Text.Length != 10)
                {
                    await DisplayAlert(App.AppName, "Principal mobile number only allowed 10 digit.", "Ok");
                    return;
                }
                if (this.txtSciTeacherMobile1.Text.Length != 10)
                {
                    await DisplayAlert(App.AppName, "Teacher mobile number only allowed 10 digit.", "Ok");
                    return;
                }
                // The second teacher's mobile is checked only when something was entered.
                if (!string.IsNullOrWhiteSpace(this.txtSciTeacherMobile2.Text) && this.txtSciTeacherMobile2.Text.Length != 10)
                {
                    await DisplayAlert(App.AppName, "Teacher mobile number only allowed 10 digit.", "Ok");
                    return;
                }

                if (this.selectedSchool == null)
                {
                    // Disabled so the save cannot be sent twice while awaiting; each outcome
                    // below, including the catch block, enables it again.
                    this.btnSubmit.IsEnabled = false;
                    // The name comes from the current Unix time in milliseconds, so a value of
                    // 1234 gives "sl_1234.pdf".
                    var fname = $"sl_{DateTimeOffset.Now.ToUnixTimeMilliseconds()}.pdf";
                    var schoolData = await school.Save(App.Member.SecurityKey, txtSchoolName.Text, txtPrincipalName.Text, txtPrincipalMobileNo.Text, txtSciTeacherName1.Text, txtSciTeacherMobile1.Text, txtSciTeacherName2.Text, txtSciTeacherMobile2.Text, fname, txtSchoolPincode.Text, txtSchoolTown.Text, txtSchoolAddress.Text, txtEmail.Text, this.bytefileData, txtUDISENo.Text);
                    if (schoolData)
                    {
                        await DisplayAlert(App.AppName, "School information saved successfully.", "Ok");
                        this.btnSubmit.IsEnabled = true;
                        // Reloaded so that the saved school comes back for update, not a second save.
                        OnAppearing();
                    }
                    else
                    {
                        this.btnSubmit.IsEnabled = true;
                        await DisplayAlert(App.AppName, "School information not saved successfully. Please contact on 5550123456", "Ok");
                    }
                }
                else
                {
                    this.btnSubmit.IsEnabled = false;

                    // Update receives the existing SchoolId but no file name or file bytes, so
                    // only the text fields are sent.
                    var schoolData = await school.Update(App.Member.SecurityKey, selectedSchool.SchoolId, this.txtSchoolName.Text, this.txtPrincipalName.Text, this.txtPrincipalMobileNo.Text, this.txtSciTeacherName1.Text, this.txtSciTeacherMobile1.Text, this.txtSciTeacherName2.Text, this.txtSciTeacherMobile2.Text, txtSchoolPincode.Text, txtSchoolTown.Text, txtSchoolAddress.Text, txtEmail.Text, txtUDISENo.Text);
                    if (schoolData)
                    {
                        await DisplayAlert(App.AppName, "School information updated successfully.", "Ok");
                        this.btnSubmit.IsEnabled = true;
                    }
                    else
                    {
                        this.btnSubmit.IsEnabled = true;
                        await DisplayAlert(App.AppName, "School information not updated successfully. Please contact on 5550123456", "Ok");
                    }

                }
            }
            else
                await DisplayAlert(App.AppName, "Please fill all red color information.", "Ok");


        }
        catch (Exception ex)
        {
            // Any exception from the service calls or alerts ends up here. The button is enabled
            // again so the user can retry.
            ExceptionLog.SaveErrorLog(ex, App.Member, "SchoolRegistration.btnSubmit_Clicked");
            this.btnSubmit.IsEnabled = true;
            await DisplayAlert(App.AppName, "School information could not be submitted. Please try again.", "Ok");
        }
    }

    private void btnSelectFile_Clicked(object sender, EventArgs e)
    {

    }
}

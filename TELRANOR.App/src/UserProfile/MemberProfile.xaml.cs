/*
 * Edits the signed-in member's name, pincode and language, plus a class and division when the
 * student's school has membership type 4, 5 or 6. OnAppearing fills the language picker and, for
 * those types, loads the school master into the class picker. Choosing a class filters that
 * school's divisions into the division picker. Submit checks the inputs, writes them into
 * App.Member and its first student, saves, and on success reloads the member and opens UserList.
 * Handler exceptions are sent to ExceptionLog.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using System.Net.Mail;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace TELRANOR.App.Views.UserProfile;

public partial class MemberProfile : ContentPage
{
    public MemberProfile()
	{

		InitializeComponent();
	}
    MemberDataService memberDataService = new();
    /// <summary>
    /// Empty until OnAppearing loads the master, and the class list order here is the order shown
    /// in pickClass.
    /// </summary>
    TELRANOR.Core.Model.School school = new();
    /// <summary>
    /// Kept in the same order as pickSection's items, so a picker index maps straight back to a
    /// DivisionId on submit.
    /// </summary>
    List<SchoolDivision> lstSection = new();
    StudentDataService candidateDataService = new();
    SchoolDataService schoolDataService = new();
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Names appear in enum declaration order, and submit stores SelectedIndex + 1 as
        // LanguageId, so the second name (index 1) becomes LanguageId 2.
        pickLanguage.ItemsSource = Enum.GetNames(typeof(TELRANOR.Core.Enum.Lists.Language)).ToArray();

        // Plans 4, 5 and 6 load the school master and show the class and division pickers.
        if ((App.Member.SelectedStudent.School.MembershipType == 4) || (App.Member.SelectedStudent.School.MembershipType == 5) || (App.Member.SelectedStudent.School.MembershipType == 6))
        {
            pickClass.IsVisible = true;
            pickSection.IsVisible = true;
            // Reloaded each time the page appears, replacing any earlier master.
            school = schoolDataService.GetSchoolMaster(App.Member.SecurityKey, App.Member.SelectedStudent.School.SchoolId, App.Member.SelectedStudent.Language.LanguageId);
            pickClass.ItemsSource = school.lstClass.Select(x => x.ClassName).ToArray();
        }
        else
        {
            pickClass.IsVisible = false;
            pickSection.IsVisible = false;
        }
    }

    private void pickClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // An index of -1 means no class is chosen, so the division list is left as it is.
            if (pickClass.SelectedIndex != -1)
            {
                // With class index 2, this keeps the divisions whose SchoolClass.ClassId equals
                // lstClass[2].ClassId.
                lstSection = school.lstSection.Where(section => section.SchoolClass.ClassId == school.lstClass[pickClass.SelectedIndex].ClassId).ToList();
                pickSection.ItemsSource = lstSection.Select(x => x.DivisionName).ToArray();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "MemberProfile.pickClass_SelectedIndexChanged");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Null or empty text, or no chosen language, falls through to the required-fields
            // alert.
            if (!string.IsNullOrEmpty(txtFirstName.Text) && !string.IsNullOrEmpty(txtLastName.Text) && !string.IsNullOrEmpty(txtPincode.Text) && (pickLanguage.SelectedIndex != -1))
            {
                // This reads the first student's school, while OnAppearing set picker visibility
                // from SelectedStudent.
                if ((App.Member.lstStudent[0].School.MembershipType == 4) || (App.Member.lstStudent[0].School.MembershipType == 5) || (App.Member.lstStudent[0].School.MembershipType == 6))
                {
                    if (pickClass.SelectedIndex == -1)
                    {
                        await DisplayAlert(App.AppName, "Please select class.", "Ok");
                        return;
                    }
                    if (pickSection.SelectedIndex == -1)
                    {
                        await DisplayAlert(App.AppName, "Please select section / division.", "Ok");
                        return;
                    }
                }
                // The edits below are made on the object returned by App.Member, before the save
                // result is known.
                var member = App.Member;
                member.FirstName = txtFirstName.Text;
                member.LastName = txtLastName.Text;
                member.Pincode = txtPincode.Text;
                member.lstStudent[0].Language.LanguageId = pickLanguage.SelectedIndex + 1;
                member.lstStudent[0].FirstName = txtFirstName.Text;
                member.lstStudent[0].LastName = txtLastName.Text;
                if ((App.Member.lstStudent[0].School.MembershipType == 4) || (App.Member.lstStudent[0].School.MembershipType == 5) || (App.Member.lstStudent[0].School.MembershipType == 6))
                {
                    // The division is rebuilt with only the chosen class and division ids filled
                    // in.
                    member.lstStudent[0].SchoolDivision = new SchoolDivision();
                    member.lstStudent[0].SchoolDivision.SchoolClass = new SchoolClass();
                    member.lstStudent[0].SchoolDivision.SchoolClass.ClassId = school.lstClass[pickClass.SelectedIndex].ClassId;
                    member.lstStudent[0].SchoolDivision.DivisionId = lstSection[pickSection.SelectedIndex].DivisionId;
                }
                else
                {
                    member.lstStudent[0].SchoolDivision = new SchoolDivision();
                    // Schools outside those membership types are saved with no division.
                    member.lstStudent[0].SchoolDivision = null;
                }


                if (memberDataService.UpdateMember(member))
                {
                    // Cache expiry is flagged before the member is read back from the service.
                    CacheSetting.ExpireMemberInfoCache = true;
                    TELRANOR.Core.Model.Member updatedMember = new MemberDataService().GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                    // The fresh record gets the current SecurityKey, since later calls read it
                    // from App.Member.
                    updatedMember.SecurityKey = App.Member.SecurityKey;
                    App.Member = updatedMember;
                    await DisplayAlert(App.AppName, "Profile information updated successfully.", "Ok");
                    await Navigation.PushAsync(new UserList());
                }
                else
                {
                    await DisplayAlert(App.AppName, "Profile information not updated. Please contact 1234 567890", "Ok");
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all required fields.", "Ok");
            }
        }
        catch (Exception ex)
        {
            // The error is only logged; the user sees no alert.
            ExceptionLog.SaveErrorLog(ex, App.Member, "MemberProfile.btnSubmit_Clicked");
        }
    }
}

/*
 * Modal page where the logged-in member registers a new profile. On each appearance it fills a
 * role picker from the registration roles, and when opened with "Parent" it preselects that role
 * and locks the picker. Submit checks the role, first name and last name in that order, then saves
 * a Student that carries the chosen role id, the trimmed names and the current member's id and
 * security key. The page closes only when the save reports success, and exceptions are logged
 * rather than shown.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
namespace TELRANOR.App.Views.UserManagement;

public partial class NewUserReg : ContentPage
{
    /// <summary>
    /// Kept in the same order as the picker items, so the picker's SelectedIndex can index straight
    /// into this list on submit.
    /// </summary>
    List<Role> lstRole = new List<Role>();

    MemberDataService memberDataService = new MemberDataService();
    Member member = new();
    /// <summary>
    /// Only the value "Parent" changes behaviour, in OnAppearing.
    /// </summary>
    public string strRole = "";

    public NewUserReg(string strRole)
    {
        InitializeComponent();
        this.strRole = strRole;
    }
    protected override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            lstRole = Role.GetRegistrationRole();
            // OnAppearing runs every time the page shows, so the source is cleared before the role
            // names are assigned again.
            RolePicker.ItemsSource = null;
            RolePicker.ItemsSource = lstRole.Select(x => { return x.RoleName; }).ToArray();

            if (strRole == "Parent")
            {
                RolePicker.SelectedIndex = lstRole.FindIndex(c => c.RoleName == "Parent");
                RolePicker.IsEnabled = false;
            }
        }
        catch (Exception e)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(e, App.Member, "NewUserReg.OnAppearing");
        }
    }
    private async void SubmitButton_Clicked(object sender, EventArgs e)
    {
        // Disabled so repeated taps cannot start a second save; the finally block turns it back on
        // for every path, including validation returns.
        SubmitButton.IsEnabled = false;

        try
        {
            // Each failed check shows an alert, marks its control with the "Invalid" visual state
            // and stops without saving.
            if (RolePicker.SelectedIndex == -1)
            {
                await DisplayAlert(App.AppName, "Please select any option from who are you list", "Ok");
                VisualStateManager.GoToState(RolePicker, "Invalid");
                return;
            }
            if (string.IsNullOrWhiteSpace(FirstNameEntry.Text))
            {
                await DisplayAlert(App.AppName, "Please enter first name", "Ok");
                VisualStateManager.GoToState(FirstNameEntry, "Invalid");
                return;
            }
            else if (string.IsNullOrWhiteSpace(LastNameEntry.Text))
            {
                await DisplayAlert(App.AppName, "Please enter last name", "Ok");
                VisualStateManager.GoToState(LastNameEntry, "Invalid");
                return;
            }
            else
            {
                // The nested Role and Member objects carry only their ids.
                Student student = new Student
                {
                    Role = new Role
                    {
                        RoleId = lstRole[RolePicker.SelectedIndex].RoleId
                    },
                    FirstName = FirstNameEntry.Text.Trim(),
                    LastName = LastNameEntry.Text.Trim(),
                    Member = new Member
                    {
                        MemberId = App.Member.MemberId
                    },
                    SecurityKey = App.Member.SecurityKey
                };

                var isCreated = await student.SaveStudent(student);
                if (isCreated)
                {
                    SubmitButton.IsEnabled = true;
                    await Navigation.PopModalAsync();
                }
                else
                {
                    // When the save returns false, the page stays open so the user can retry.
                    await DisplayAlert(App.AppName, "New profile not added.. Please call customer care : 555-0142", "Ok");
                }
            }
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "NewUserReg.SubmitButton_Clicked");
        }
        finally
        {
            SubmitButton.IsEnabled = true;
        }
    }

    private async void CancelButton_Clicked(object sender, EventArgs e)
    {

        try
        {
            // Disabled so a second tap cannot start another pop while the first is still running.
            CancelButton.IsEnabled = false;
            await Navigation.PopModalAsync();
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "NewUserReg.CancelButton_Clicked");
        }
    }

}

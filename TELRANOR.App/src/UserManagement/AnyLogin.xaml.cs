using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.UserManagement;

/// <summary>
/// Telecaller menu "Login": opens a member's profiles by mobile no. App.IsAnyLogin tells UserList to
/// show this member as it is instead of reloading the signed-in one.
/// </summary>
public partial class AnyLogin : ContentPage
{
    MemberDataService memberDataService = new MemberDataService();

    public AnyLogin()
    {
        InitializeComponent();
    }

    async void btnLogin_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(txtMobileNo.Text) || txtMobileNo.Text.Trim().Length != 10)
            {
                await DisplayAlert(App.AppName, "Please enter correct mobile no.", "Ok");
                return;
            }
            Member member = memberDataService.GetChavi(App.Member.SecurityKey, txtMobileNo.Text.Trim(), "");
            if (member == null)
            {
                await DisplayAlert(App.AppName, "No member found.", "Ok");
                return;
            }
            App.Member = member;
            App.IsAnyLogin = true;
            Application.Current.MainPage = new TELRANOR.App.Views.UserProfile.UserList();
        }
        catch (Exception ex)
        {
            ex.SaveErrorLog(App.Member, "AnyLogin.btnLogin_Clicked");
        }
    }
}

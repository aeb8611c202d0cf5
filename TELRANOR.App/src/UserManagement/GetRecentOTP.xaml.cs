/*
 * Checks that the trimmed mobile no. has exactly 10 characters, then lists the OTPs that
 * Member.GetOTP returns for it, using the signed-in member's security key. Any other input gets an
 * alert instead.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.UserManagement;

/// <summary>
/// Telecaller menu "GetOTP": shows the most recent OTP sent to a member's mobile no.
/// </summary>
public partial class GetRecentOTP : ContentPage
{
    /// <summary>
    /// A blank Member kept only so that GetOTP can be called on it.
    /// </summary>
    Member member = new Member();

    public GetRecentOTP()
    {
        InitializeComponent();
    }

    async void btnGetOTP_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(txtMobileNo.Text) && txtMobileNo.Text.Trim().Length == 10)
            {
                cvOTP.ItemsSource = await member.GetOTP(App.Member.SecurityKey, txtMobileNo.Text.Trim());
            }
            else
            {
                await DisplayAlert(App.AppName, "Please enter correct mobile no.", "Ok");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "GetRecentOTP.btnGetOTP_Clicked");
        }
    }
}

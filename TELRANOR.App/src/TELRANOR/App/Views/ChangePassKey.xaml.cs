using TELRANOR.App.LocalDatabase;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views;

/// <summary>
/// The flyout's "Change login key". The login key is the security key that sign-in
/// (UserManagement/Registration) makes: a random 25-character key kept in the local setting row
/// (LDBSetting.securityKey, read at start) and saved on the server with SaveSecurityKey. This page
/// makes a new one the same way and gives the member the key rebuilt from the local row.
/// </summary>
public partial class ChangePassKey : ContentPage
{
    MemberDataService memberDataService = new();
    LocalDB localDB = new();

    public ChangePassKey()
    {
        InitializeComponent();
    }

    private async void btnChangeKey_Clicked(object sender, EventArgs e)
    {
        try
        {
            LDBSetting objLDBSetting = localDB.SelectSetting()[0];
            objLDBSetting.securityKey = new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 25)
                .Select(s => s[System.Security.Cryptography.RandomNumberGenerator.GetInt32(s.Length)]).ToArray());
            if (memberDataService.SaveSecurityKey(objLDBSetting))
            {
                localDB.UpdateSetting(objLDBSetting);
                // As UserList makes it: the local key with the selected profile's id appended.
                App.Member.SecurityKey = localDB.GetSecurityKey() + "!" + App.Member.SelectedStudent.StudentId;
                await DisplayAlert(App.AppName, "Login key changed.", "Ok");
            }
            else
            {
                await DisplayAlert(App.AppName, "Login key not changed. Please try again.", "Ok");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ChangePassKey.btnChangeKey_Clicked");
        }
    }
}

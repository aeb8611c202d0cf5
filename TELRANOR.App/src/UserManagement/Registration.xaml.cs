/*
 * Registers new members or logs in existing ones by mobile number, both confirmed by a one-time
 * password. Each Get OTP handler validates its inputs, asks MemberDataService for a member,
 * fetches an OTP through the otp field, writes a settings row with Id 1 to the local database and
 * shows the OTP panel. It also starts a one-minute timer that enables the resend button. The
 * submit and login handlers compare the typed OTP with otp.OTP, store a random key locally and on
 * the server, then reload App.Member and replace the main page. They depend on the member, otp and
 * App.Member state left by a Get OTP call, so that call must come first.
 */
using TELRANOR.App.LocalDatabase;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.UserManagement;

public partial class Registration : ContentPage
{
    /// <summary>
    /// Roles in the same order as the picker items, so RolePicker.SelectedIndex indexes this list
    /// directly.
    /// </summary>
    private List<Role> lstRole = new List<Role>();
    private System.Timers.Timer timer = new System.Timers.Timer();
    MemberDataService memberDataService = new();
    LocalDB localDB = new();
    /// <summary>
    /// Holds the member last returned by the server; both resend handlers read its PrimaryMobileNo.
    /// </summary>
    Member member = new Member();
    /// <summary>
    /// Replaced by the result of GetOTP; its OTP value is what the entered code is compared
    /// against.
    /// </summary>
    MobileValidation otp = new MobileValidation();

    public Registration()
	{
		InitializeComponent();
    }
    protected override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // Reloaded each time the page appears, and the picker is rebuilt from role names in
            // list order.
            lstRole = Role.GetRegistrationRole();
            this.RolePicker.ItemsSource = null;
            this.RolePicker.ItemsSource = lstRole.Select(x => x.RoleName).ToArray();
            // Setting this radio button checked raises CheckedChanged if it was unchecked, which
            // picks the visible frame.
            rbOption1.IsChecked = true;
            // A non-empty DeepLink value is copied into the referral field so the user does not
            // type it.
            if (App.DeepLink != "")
            {
                ReferralCodeEntry.Text = App.DeepLink;
            }


        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.OnAppearing");
        }
    }

    private void StartTimer()
    {
        try
        {
            timer.Interval = 60000; // 1 minute in milliseconds

            // The handler is attached here rather than in the constructor, and the timer starts
            // when Enabled is set.
            timer.Elapsed += EnableResendOTPButton;
            timer.Enabled = true;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.StartTimer");
        }
    }
    /// <summary>
    /// System.Timers.Timer raises Elapsed on a worker thread, so the button is changed through the
    /// main thread dispatcher. Disabling the timer first makes it fire once per start.
    /// </summary>
    private void EnableResendOTPButton(object sender, System.Timers.ElapsedEventArgs e)
    {
        try
        {
            timer.Enabled = false;
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ResendOTPButton.Text = "Resend OTP";
                ResendOTPButton.IsEnabled = true;
            });
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.EnableResendOTPButton");
        }

    }

    private void btnResendOTP_Clicked(object? sender, EventArgs e)
    {
        try
        {
            // Resends to the number from the last successful Get OTP; the result of the call is
            // not used.
            memberDataService.ResendOTP(member.PrimaryMobileNo);
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.btnResendOTP_Clicked");
        }
    }

    private async void GetOtpButton_Clicked(object? sender, EventArgs e)
    {
        try
        {
            // Each check shows an alert, marks the control with the "Invalid" visual state and
            // stops at the first failure.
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
            if (string.IsNullOrWhiteSpace(LastNameEntry.Text))
            {
                await DisplayAlert(App.AppName, "Please enter last name", "Ok");
                VisualStateManager.GoToState(LastNameEntry, "Invalid");
                return;
            }
            if (string.IsNullOrWhiteSpace(PincodeEntry.Text))
            {
                await DisplayAlert(App.AppName, "Please enter pincode", "Ok");
                VisualStateManager.GoToState(PincodeEntry, "Invalid");
                return;
            }
            // The length is measured after trimming, so " 560001 " passes while "5600" fails.
            if (PincodeEntry.Text.Trim().Length != 6)
            {
                await DisplayAlert(App.AppName, "Please enter 6 digits pincode", "Ok");
                VisualStateManager.GoToState(PincodeEntry, "Invalid");
                return;
            }
            if (string.IsNullOrWhiteSpace(MobileEntry.Text))
            {
                await DisplayAlert(App.AppName, "Please enter mobile no.", "Ok");
                VisualStateManager.GoToState(MobileEntry, "Invalid");
                return;
            }
            // "+919876543210" trims to 13 characters and is rejected, which is why the message
            // says to leave out the country code.
            if (MobileEntry.Text.Trim().Length != 10)
            {
                await DisplayAlert(App.AppName, "Please enter only 10 digits mobile no. Do not enter country code 91 or +91 before mobile no", "Ok");
                VisualStateManager.GoToState(MobileEntry, "Invalid");
                return;
            }
            if (!(string.IsNullOrEmpty(ReferralCodeEntry.Text)))
            {
                if (ReferralCodeEntry.Text.Length != 6)
                {
                    await DisplayAlert(App.AppName, "Please enter 6 charector referal code.", "Ok");
                    return;
                }
            }
            else
            {
                // A null referral text is replaced with an empty string so the Trim call when
                // building the member cannot throw.
                ReferralCodeEntry.Text = "";
            }
            // Disabled before the server call to stop repeated taps; every failure path turns it
            // back on.
            GetOtpButton.IsEnabled = false;
            member = new Member();
            member.SelectedStudent = new Student();
            member.SelectedStudent.Role= new Role();
            // Safe only because validation above rejected SelectedIndex -1.
            member.SelectedStudent.Role.RoleId = lstRole[RolePicker.SelectedIndex].RoleId;
            member.FirstName = FirstNameEntry.Text.Trim();
            member.LastName = LastNameEntry.Text.Trim();
            member.Pincode = PincodeEntry.Text.Trim();
            member.PrimaryMobileNo = MobileEntry.Text.Trim();
            member.ReferralCode = ReferralCodeEntry.Text.Trim();
            member.FirebaseId = Preferences.Get("firebaseToken", "");
            // ValidateUser returns a new member object; a MemberId above zero means success, and
            // otherwise MiddleName carries the text shown to the user.
            member = memberDataService.ValidateUser(member);
            if (member.MemberId > 0)
            {
                member.SelectedStudent = new Student();
                // Takes the first student; an empty list throws here and the catch block
                // re-enables the button and shows the failure alert.
                member.SelectedStudent = member.lstStudent[0];
                otp = await otp.GetOTP("", member.MemberId);
                localDB = new LocalDB();
                localDB.CreateDatabase();
                // The row uses Id 1 and a fixed key "NAV"; the submit handler later updates this
                // same row with a random key.
                LDBSetting objLDBSetting = new LDBSetting();
                objLDBSetting.Id = 1;
                objLDBSetting.FirstName = member.FirstName;
                objLDBSetting.LastName = member.LastName;
                objLDBSetting.PrimaryMobileNo = member.PrimaryMobileNo;
                objLDBSetting.MemberId = member.MemberId;
                objLDBSetting.OTP = otp.OTP;
                objLDBSetting.securityKey = "NAV";
                localDB.InsertSetting(objLDBSetting);
                App.Member = member;
                // Locks the registration fields so the OTP is checked against the details that
                // were sent.
                slRegistration.IsEnabled = false;
                slOTP.IsVisible = true;
                lblMsg.Text = member.MiddleName;
                StartTimer();
            }
            else
            {
                await DisplayAlert(App.AppName, member.MiddleName, "Ok");
                GetOtpButton.IsEnabled = true;
            }


        }
        catch (Exception ex)
        {
            GetOtpButton.IsEnabled = true;
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.GetOtpButton_Clicked");
            await DisplayAlert(App.AppName, "Unable to send OTP. Please try again.", "Ok");
        }
    }

    /// <summary>
    /// The entered text must match otp.OTP exactly; before any Get OTP the otp field holds a fresh
    /// MobileValidation, so this relies on the Get OTP step having run.
    /// </summary>
    private async void SubmitButton_Clicked(object? sender, EventArgs e)
    {
        try
        {
            if (OtpEntry.Text == otp.OTP)
            {
                localDB = new LocalDB();
                
                // Every field except securityKey repeats the row written during Get OTP; the
                // 25-character random key replaces "NAV".
                LDBSetting objLDBSetting = new LDBSetting()
                {
                    Id = 1,
                    FirstName = App.Member.FirstName,
                    LastName = App.Member.LastName,
                    PrimaryMobileNo = App.Member.PrimaryMobileNo,
                    MemberId = App.Member.MemberId,
                    OTP = otp.OTP,
                    securityKey = RandomString(25)
                };
                localDB.UpdateSetting(objLDBSetting);
                // If the server rejects the key, the local row already holds the new key but the
                // user stays on this page with an alert.
                if (memberDataService.SaveSecurityKey(objLDBSetting))
                {
                    // The key is read back from the local database and passed to GetMemberById.
                    // That call replaces App.Member, so the key is set again on the returned
                    // object.
                    App.Member.SecurityKey = localDB.GetSecurityKey();
                    App.Member = memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                    App.Member.SecurityKey = localDB.GetSecurityKey();
                    // Registration makes the first student the selected one before the shell
                    // becomes the main page.
                    App.Member.SelectedStudent = App.Member.lstStudent[0];
                    Application.Current.MainPage = new AppShell();
                }
                else
                {
                    await DisplayAlert(App.AppName, "Please enter correct OTP.", "Ok");
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please enter correct OTP.", "Ok");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.SubmitButton_Clicked");
        }
    }
    /// <summary>
    /// Repeats the 36-character alphabet length times and picks one character from each copy with
    /// RandomNumberGenerator.GetInt32(36), which returns 0 to 35. A length of 25 yields 25
    /// characters. On an exception it logs and returns an empty string.
    /// </summary>
    public string RandomString(int length)
    {
        try
        {
            return new string(Enumerable.Repeat(element: "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", count: length)
            .Select(s => s[System.Security.Cryptography.RandomNumberGenerator.GetInt32(s.Length)]).ToArray());
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.RandomString");
            return "";
        }
    }

    private void RadioButton_CheckedChanged(object? sender, CheckedChangedEventArgs e)
    {
        try
        {
            // Only the newly checked button is handled, since unchecking also raises this event
            // with e.Value false.
            if(sender is RadioButton button && e.Value)
            {
                // Any value other than "login" shows the registration frame.
                if (button.Value.ToString() == "login")
                {
                    frmLogin.IsVisible = true;
                    frmRegistration.IsVisible = false;
                }
                else
                {
                    frmLogin.IsVisible = false;
                    frmRegistration.IsVisible = true;
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.RadioButton_CheckedChanged");
        }
    }

    /// <summary>
    /// Mirrors SubmitButton_Clicked but re-enables btnLogin on every path, leaves SelectedStudent
    /// unset and opens UserList instead of AppShell.
    /// </summary>
    private async void btnLogin_Clicked(object? sender, EventArgs e)
    {
        try
        {
            if (txtLoginOtpEntry.Text == otp.OTP)
            {
                btnLogin.IsEnabled = false;
                localDB = new LocalDB();
                
                LDBSetting objLDBSetting = new LDBSetting()
                {
                    Id = 1,
                    FirstName = App.Member.FirstName,
                    LastName = App.Member.LastName,
                    PrimaryMobileNo = App.Member.PrimaryMobileNo,
                    MemberId = App.Member.MemberId,
                    OTP = otp.OTP,
                    securityKey = RandomString(25)
                };
                localDB.UpdateSetting(objLDBSetting);
                if (memberDataService.SaveSecurityKey(objLDBSetting))
                {
                    App.Member.SecurityKey = localDB.GetSecurityKey();
                    App.Member = memberDataService.GetMemberById(App.Member.SecurityKey, App.Member.MemberId);
                    App.Member.SecurityKey = localDB.GetSecurityKey();
                    btnLogin.IsEnabled = true;
                    Application.Current.MainPage = new TELRANOR.App.Views.UserProfile.UserList();
                }
                else
                {
                    btnLogin.IsEnabled = true;
                    await DisplayAlert(App.AppName, "Please enter correct OTP.", "Ok");
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please enter correct OTP.", "Ok");
            }
        }
        catch (Exception ex)
        {
            btnLogin.IsEnabled = true;
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.btnLogin_Clicked");
        }
    }

    private void btnLoginResendOTPButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Uses the same member field as the registration resend, filled here by SendLoginOTP.
            memberDataService.ResendOTP(member.PrimaryMobileNo);
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.btnLoginResendOTPButton_Clicked");
        }
    }

    private async void btmLoginGetOtpButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(txtLoginMobileEntry.Text))
            {
                await DisplayAlert(App.AppName, "Please enter mobile no.", "Ok");
                VisualStateManager.GoToState(txtLoginMobileEntry, "Invalid");
                return;
            }
            // Same 10-character rule after trimming as the registration form.
            if (txtLoginMobileEntry.Text.Trim().Length != 10)
            {
                await DisplayAlert(App.AppName, "Please enter only 10 digits mobile no. Do not enter country code 91 or +91 before mobile no", "Ok");
                VisualStateManager.GoToState(txtLoginMobileEntry, "Invalid");
                return;
            }
            
            btmLoginGetOtpButton.IsEnabled = false;
            member = new Member();
            member.PrimaryMobileNo = txtLoginMobileEntry.Text.Trim();
            member.FirebaseId = Preferences.Get("firebaseToken", "");
            // SendLoginOTP returns the member to use; a MemberId above zero means the number is
            // known, and MiddleName holds the message shown in the label either way.
            member = memberDataService.SendLoginOTP(member);
            if (member.MemberId > 0)
            {
                // Stores the same Id 1 settings row as registration, so a later login submit
                // updates it.
                otp = await otp.GetOTP("", member.MemberId);
                localDB = new LocalDB();
                localDB.CreateDatabase();
                LDBSetting objLDBSetting = new LDBSetting();
                objLDBSetting.Id = 1;
                objLDBSetting.FirstName = member.FirstName;
                objLDBSetting.LastName = member.LastName;
                objLDBSetting.PrimaryMobileNo = member.PrimaryMobileNo;
                objLDBSetting.MemberId = member.MemberId;
                objLDBSetting.OTP = otp.OTP;
                objLDBSetting.securityKey = "NAV";
                localDB.InsertSetting(objLDBSetting);
                App.Member = member;
                
                // Unlike registration, the mobile entry stays editable and the message goes to a
                // label rather than an alert.
                slLoginOTP.IsVisible = true;
                lblLoginMsg.Text = member.MiddleName;
                StartTimer();
            }
            else
            {
                lblLoginMsg.Text = member.MiddleName;
                btmLoginGetOtpButton.IsEnabled = true;
            }


        }
        catch (Exception ex)
        {
            btmLoginGetOtpButton.IsEnabled = true;
            ExceptionLog.SaveErrorLog(ex, App.Member, "Registration.btmLoginGetOtpButton_Clicked");
            await DisplayAlert(App.AppName, "Unable to send OTP. Please try again.", "Ok");
        }
    }
}

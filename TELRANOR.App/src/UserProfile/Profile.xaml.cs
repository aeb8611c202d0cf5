/*
 * Shows the signed-in member's profile page. When the page appears, it binds the profile layout to
 * App.Member and loads a coin balance using the member's security key. Buttons open the selected
 * student's profile editor or share the referral code. A refresh button empties the whole
 * MonkeyCache barrel, reloads the member from the server and caches it again.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using MonkeyCache.FileStore;
using System.Text.Json;
using TELRANOR.App.Helper;

namespace TELRANOR.App.Views.UserProfile;

public partial class Profile : ContentPage
{
    private Utilities utilities = new Utilities();
    GDCoin gdCoin = new GDCoin();
    public Profile()
    {
        InitializeComponent();
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            slProfile.BindingContext = App.Member;

            // The result replaces the gdCoin field. If the call throws, the error is logged and
            // the label keeps its previous text.
            gdCoin = await gdCoin.GetGDCoinBalance(App.Member.SecurityKey);
            lblGDCoin.Text = gdCoin.GDCoinQty.ToString();

        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Profile.OnAppearing");
        }
    }

    private async void btnEditProfile_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new SchoolViews.StudentProfile(App.Member.SelectedStudent, null));
    }

    private async void btnClearCache_Clicked(object sender, EventArgs e)
    {
        try
        {
            btnClearCache.Text = "Please wait... data refreshing...";
            // Disabling the button blocks repeat taps while the refresh runs. Every exit path
            // below turns it back on.
            btnClearCache.IsEnabled = false;

            // EmptyAll clears every cached entry, not only the member record.
            Barrel.Current.EmptyAll();
            var freshMember = new MemberDataService().GetMemberById(App.Member.SecurityKey, App.Member.MemberId);

            if (freshMember != null)
            {
                // The current security key is carried over because App.Member is replaced by this
                // new object.
                freshMember.SecurityKey = App.Member.SecurityKey;
                App.Member = freshMember;
                // Re-caches the member as JSON under "GetMember" for seven days, so the next load
                // can read it.
                Barrel.Current.Add<string>("GetMember", JsonSerializer.Serialize(freshMember), TimeSpan.FromDays(7));
                btnClearCache.Text = "Refresh data";
                btnClearCache.IsEnabled = true;
                await DisplayAlert(App.AppName, "App data refreshed from server succefully. ", "Ok");
            }
            else
            {
                btnClearCache.Text = "Refresh data";
                btnClearCache.IsEnabled = true;
                await DisplayAlert(App.AppName, "App data not refreshed from server. Please try again.", "Ok");
            }

        }
        catch (Exception ex)
        {
            btnClearCache.Text = "Refresh data";
            btnClearCache.IsEnabled = true;
            // The failure path only logs the error and shows no alert to the user.
            ExceptionLog.SaveErrorLog(ex, App.Member, "Profile.btnClearCache_Clicked");
        }



    }

    private async void btnShareRefCode_Clicked(object sender, EventArgs e)
    {
        await utilities.ShareMemberReferralCode(App.Member);
    }
}

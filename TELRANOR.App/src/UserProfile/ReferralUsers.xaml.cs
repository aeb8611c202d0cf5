/*
 * Shows the members referred by the member id passed to the constructor, reloading them each time
 * the page appears.
 */
using TELRANOR.Core.Model;
using System.Collections.Generic;

namespace TELRANOR.App.Views.UserProfile;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ReferralUsers : ContentPage
{
    private long memberId;
    public ReferralUsers(long memberId)
    {
        InitializeComponent();
        this.memberId = memberId;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        List<Member> referralList = new List<Member>();
        // Authenticates with App.Member's security key, not with the key of the member being
        // viewed.
        referralList = await new Member().GetReferredMember(App.Member.SecurityKey, memberId);
        cvReferral.ItemsSource = referralList;
    }

}

/*
 * Lists free members for the signed-in member each time the page appears, and opens a
 * ReferralUsers page for the Member carried by a tapped image button.
 */
using TELRANOR.Core.Model;
using TELRANOR.App.Views.UserProfile;

namespace TELRANOR.App.Views.Sales;

public partial class FranchiseFreeMember : ContentPage
{
	public FranchiseFreeMember()
	{
		InitializeComponent();
	}

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        List<Member> lstMember = new List<Member>();

		lstMember = await new Member().GetFranchiseFreeMember(App.Member.SecurityKey);

        cvMemberList.ItemsSource = lstMember;
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        // The Member comes from the tapped button's CommandParameter, so its MemberId decides
        // whose referrals open.
        Member mem = (sender as ImageButton).CommandParameter as Member;

		await Navigation.PushAsync(new ReferralUsers(mem.MemberId));
    }
}

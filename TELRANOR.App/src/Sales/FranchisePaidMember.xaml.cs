/*
 * Lists franchise-paid members, fetched with the signed-in member's security key each time the
 * page appears. Tapping a row's image button opens the referral-users page for that row's member.
 */
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.Sales;

public partial class FranchisePaidMember : ContentPage
{
	public FranchisePaidMember()
	{
		InitializeComponent();
	}


	protected override async void OnAppearing()
	{
        base.OnAppearing();

		List<Member> list = new List<Member>();
        list = await new Member().GetFranchisePaidMember(App.Member.SecurityKey);
        cvMemberList.ItemsSource = list;
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        // The button's CommandParameter carries the Member bound to the tapped row, which supplies
        // the MemberId for navigation.
        Member model = (sender as ImageButton).CommandParameter as Member;
        await Navigation.PushAsync(new UserProfile.ReferralUsers(model.MemberId));
    }

    private void btnReferral_Clicked(object sender, EventArgs e)
    {

    }

    private void btnOrder_Clicked(object sender, EventArgs e)
    {

    }
}

/*
 * Builds a four-tab profile screen: profile, orders, referred users and coin statement. App.Member
 * must already be set, since its MemberId is read here.
 */
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.UserProfile;

public partial class ProfileDetail : TabbedPage
{
    public ProfileDetail()
    {
        InitializeComponent();

        this.Children.Add(new Profile());
        this.Children.Add(new UserOrder(App.Member.MemberId));
        this.Children.Add(new ReferralUsers(App.Member.MemberId));
        this.Children.Add(new GDCoinStatement());
    }
}

/*
 * Builds a tabbed page whose three tabs are unsubscribe, subscribe and the signed-in member's
 * orders, in that order.
 */
namespace TELRANOR.App.Views.Sales;

public partial class GDServicesDetail : TabbedPage
{
	public GDServicesDetail()
	{
		InitializeComponent();

        Children.Add(new UnsubscribeServices());
        Children.Add(new Views.Sales.SubscribeServices());
        Children.Add(new TELRANOR.App.Views.UserProfile.UserOrder(App.Member.MemberId));
    }
}

/*
 * Lists a member's orders and, when an order's pay button is tapped, opens a purchase page for
 * that order.
 */
using TELRANOR.App.Views.Sales;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;


namespace TELRANOR.App.Views.UserProfile;
public partial class UserOrder : ContentPage
{
	long memberId;
	ProductDataService productDataService = new ProductDataService();
	public UserOrder(long memberId)
	{
		InitializeComponent();
		this.memberId = memberId;
	}

	/// <summary>
	/// Orders are fetched again on every appearance, using the signed-in member's security key and
	/// the constructor's memberId.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();
		List<Order> _order = new List<Order>();

		_order = productDataService.GetOrderIdByMember(App.Member.SecurityKey, memberId); 
		cvOrder.ItemsSource = _order;



	}

	private async void btnPayOrder_Clicked(object sender, EventArgs e)
	{
		var order = (sender as Button).CommandParameter as Order;
		// Passes the first order detail's service together with the whole order.
		await Navigation.PushAsync(new PurchaseOrder(order.lstOrderDetail[0].EduService, order));
	}
}

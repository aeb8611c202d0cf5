
/*
 * Reloads orders each time the page appears, querying by App.Member's SecurityKey and binding the
 * result to cvSubscribeServices; errors are logged, not rethrown.
 */
namespace TELRANOR.App.Views.Sales;

public partial class FranchiseOrders : ContentPage
{
	private Core.Model.Order order = new Core.Model.Order();
	private List<Core.Model.Order> lstOrder = new List<Core.Model.Order>();
	public FranchiseOrders()
	{
		InitializeComponent();
	}
	protected async override void OnAppearing()
	{
		base.OnAppearing();
		try
		{
			lstOrder = await order.GetOrderByFranchiseId(App.Member.SecurityKey);
			cvSubscribeServices.ItemsSource = lstOrder;
		}
		catch (Exception ex)
		{
			// Catching here keeps the exception from escaping an async void handler.
			Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "FranchiseOrders.OnAppearing");
        }
	}
}

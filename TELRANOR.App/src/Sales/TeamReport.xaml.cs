/*
 * Sales page code-behind that loads the team's orders with the signed-in member's security key
 * each time the page appears, and shows them in a list control.
 */
using TELRANOR.Core;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;


namespace TELRANOR.App.Views.Sales;

public partial class TeamReport : ContentPage
{
    public TeamReport()
	{
		InitializeComponent();
        
    }
    Order order = new Order();

    List<Order> lstOrder= new List<Order>();
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // If this fetch throws, the list control keeps whatever it showed before.
            lstOrder = await order.GetTeamReport(App.Member.SecurityKey);
            cvSubscribeServices.ItemsSource = lstOrder;
        }
        catch (Exception ex)
        {

            // The error is logged rather than rethrown, because an exception escaping an async
            // void method would crash the app.
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, $"TeamReport.OnAppearing");
        }
    }

}

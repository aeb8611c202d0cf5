/*
 * Looks up orders by a 10-character mobile number, lists them in cvOrder, and lets each row's
 * buttons open the activation page or claim that order with the member's security key.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.Sales;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ManualActivation : ContentPage
{
    List<Order> lstOrder = new List<Order>();
    /// <summary>
    /// Used only to issue the search call; the button handlers take their order from the tapped row
    /// instead.
    /// </summary>
    Order order = new Order();
    public ManualActivation()
    {
        InitializeComponent();

    }
    async void btnSearch_Clicked(object sender, EventArgs e)
    {
        try
        {
            // An entry of 9 or 11 characters shows the alert instead of querying.
            if (!string.IsNullOrWhiteSpace(txtMobileNo.Text) && txtMobileNo.Text.Length == 10)
            {
                lstOrder = await order.GetOrderByMobileNo(App.Member.SecurityKey, txtMobileNo.Text);
                cvOrder.ItemsSource = lstOrder;
            }
            else
            {
                await DisplayAlert(App.AppName, "Please enter correct mobile no.", "Ok");
            }
        }
        catch (Exception Ex)
        {
            // Failures are only logged, so the list keeps its previous results.
            ExceptionLog.SaveErrorLog(Ex, App.Member, "ManualActivation.btnSearch_Clicked");
        }
    }
    async void btnActivate_Clicked(object sender, EventArgs e)
    {
        Order order = (sender as Button).CommandParameter as Order;
        await Navigation.PushModalAsync(new ActivateOrder(order));
    }

    async void btnClaimOrder_Clicked(object sender, EventArgs e)
    {
        Order order = (sender as Button).CommandParameter as Order;
        // The key is set on the row's order before it is sent to ClaimOrder.
        order.SecurityKey = App.Member.SecurityKey;
        if (await order.ClaimOrder(order))
        {
            await DisplayAlert(App.AppName, "Order claimed successfully.", "Ok");
        }
        else
        {
            await DisplayAlert(App.AppName, "Order not claimed successfully.", "Ok");
        }
    }

}

/*
 * Lists the signed-in member's orders for a date range, with their summed amount and a quarter of
 * that as revenue share. The range is the current month when the page appears, or the two date
 * pickers on button click. Both paths build "yyyy-MM-dd" strings and call LoadOrders, which
 * fetches, binds and totals.
 */
using TELRANOR.Core.Model;
using System.Collections.Generic;

namespace TELRANOR.App.Views.Sales;

public partial class SalesReport : ContentPage
{
    List<Order> lstOrder = new List<Order>();
    Order order = new Order();
    string fromDate = "", toDate = "";
    public SalesReport()
	{
		InitializeComponent();
	}
    protected override void OnAppearing()
    {
        base.OnAppearing();
        pickFromDate.Date = DateTime.Now;
        pickToDate.Date = DateTime.Now;

        fromDate = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString("d2") + "-01";
        DateTime fromDateObj = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        // Adding a month to the first day and stepping back one day gives the month's last day, so
        // 1 April becomes 30 April.
        DateTime toDateObj = fromDateObj.AddMonths(1).AddDays(-1);
        toDate = toDateObj.Year.ToString() + "-" + toDateObj.Month.ToString("d2") + "-" + toDateObj.Day.ToString("d2");

        LoadOrders(fromDate, toDate);
    }
    private void btnGetOrders_Clicked(object sender, EventArgs e)
    {
        fromDate = pickFromDate.Date.Value.Year.ToString() + "-" + pickFromDate.Date.Value.Month.ToString("d2") + "-" + pickFromDate.Date.Value.Day.ToString("d2");
        toDate = pickToDate.Date.Value.Year.ToString() + "-" + pickToDate.Date.Value.Month.ToString("d2") + "-" + pickToDate.Date.Value.Day.ToString("d2");

        LoadOrders(fromDate, toDate);
    }
    async void LoadOrders(string fDate, string tDate)
    {
        try
        {
            lstOrder = await order.GetOrderByTelecaller(App.Member.SecurityKey, fDate, tDate);
            cvOrder.ItemsSource = lstOrder;

            decimal totAmt = lstOrder.Sum(x => x.OrderAmt);
            lblRevenue.Text = "Total Sales: " + totAmt.ToString("F2");
            // The share is a quarter of the total, so sales of 200.00 show revenue of 50.00.
            lblRevenueShare.Text = "Total Revenue: " + (totAmt * 25 / 100).ToString("F2");
        }
        catch (Exception ex)
        {
            // On failure the error is logged, and the list and labels keep their previous values.
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "SalesReport.LoadOrders");
        }
    }
}

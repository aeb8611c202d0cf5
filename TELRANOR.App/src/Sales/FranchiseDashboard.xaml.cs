/*
 * Loads and shows a dashboard list for the signed-in member each time the page appears, with the
 * constructor's string choosing which list is fetched using App.Member.SecurityKey.
 */
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.Sales;

public partial class FranchiseDashboard : ContentPage
{
	List<Dashboard> lstDashboard = new List<Dashboard>();
	string strDashboardFor = "";
	public FranchiseDashboard(string strDashboardFor)
	{
		InitializeComponent();
		this.strDashboardFor = strDashboardFor;
	}

    protected override async void OnAppearing()
    {
        base.OnAppearing();

		Dashboard dashboard = new Dashboard();
		// Only the exact string "Dashboard" fetches the franchise dashboard; any other value,
		// empty included, falls through to GetBADashboard.
		if (strDashboardFor == "Dashboard")
		{
			lstDashboard = await dashboard.GetFranchiseDashboard(App.Member.SecurityKey);
		}
		else
		{
            lstDashboard = await dashboard.GetBADashboard(App.Member.SecurityKey);
        }
        cvFranchiseDashboard.ItemsSource = lstDashboard;
    }

    private void cvFranchiseDashboard_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {

    }
}

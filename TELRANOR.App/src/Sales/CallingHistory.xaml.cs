/*
 * Shows one allocation's call history in a modal page: the constructor stores the id, each
 * appearance fetches and binds the log, and the close button dismisses the page.
 */
using TELRANOR.Core.Model;
using Microsoft.Maui.Controls.Xaml;

namespace TELRANOR.App.Views.Sales;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CallingHistory : ContentPage
{
    long selectedContact = 0;
    CallLog callLog = new();
    List<CallLog> lstLog = new();
    public CallingHistory(long allocationId)
	{
        InitializeComponent();
        selectedContact = allocationId;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, so the list is fetched again each time the page is shown.
        lstLog = await callLog.GetCallHistory(App.Member.SecurityKey, selectedContact);
        cvLog.ItemsSource = lstLog;
    }

    private void btnClose_Clicked(object sender, EventArgs e)
    {
        Navigation.PopModalAsync();
    }
}

/*
 * Shows the selected student's services that are not yet subscribed, and opens a purchase page for
 * the one whose pay button is tapped, reusing the service list cached on App.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

namespace TELRANOR.App.Views.Sales;
public partial class UnsubscribeServices : ContentPage {
    EduService eduService = new EduService();
    public UnsubscribeServices() {
        InitializeComponent();
    }

    protected override async void OnAppearing() {
        base.OnAppearing();
        try {
            // The list is fetched only once and kept in App.ActiveService for later visits.
            if (App.ActiveService == null) {
                App.ActiveService = await eduService.GetServicesByStudentId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
            }
            List<EduService> services = new List<EduService>();
            services = App.ActiveService.Where(x => x.IsSubcribed == false).ToList();
            // With no unsubscribed services the ItemsSource is left unchanged.
            if (services.Count > 0) {
                // A lone service with ServiceId 23 is not offered, so an empty list is bound
                // instead.
                if (services.Count == 1 && services[0].ServiceId == 23) {
                    services = new List<EduService>();
                }
                cvUnsubscribeServices.ItemsSource = services;
            }
        } catch (Exception ex) {
            ExceptionLog.SaveErrorLog(ex, App.Member, "UnsubscribeServices.OnAppearing");
        }
    }

    private async void btnPay_Clicked(object sender, EventArgs e) {
        // Each pay button carries its row's service as CommandParameter.
        EduService service = (sender as Button).CommandParameter as EduService;
        await Navigation.PushAsync(new PurchaseOrder(service, null));
    }

}

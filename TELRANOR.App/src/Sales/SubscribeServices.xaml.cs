/*
 * Lists the services the selected student is subscribed to. It uses the shared App.ActiveService
 * cache and fetches it first when empty.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.Sales;
public partial class SubscribeServices : ContentPage
{
    EduService eduService = new EduService();
    public SubscribeServices()
	{
         InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // The cache is shared with ServiceOrder, which refreshes it after a free order.
            if (App.ActiveService == null)
            {
                App.ActiveService = await eduService.GetServicesByStudentId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
            }
            List<EduService> sub = new List<EduService>();
            // Keeps only entries whose IsSubcribed flag is true.
            sub = App.ActiveService.Where(x => x.IsSubcribed == true).ToList();
            cvSubscribeServices.ItemsSource =sub;
        }
        catch (Exception ex)
        {
            // On failure the error is logged with the member and the list is left unchanged.
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "SubscribeServices.OnAppearing");
        }
    }

    private void cvSubscribeServices_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {

    }
}

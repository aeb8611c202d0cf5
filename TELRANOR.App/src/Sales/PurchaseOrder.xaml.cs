/*
 * Takes the member from a chosen service to the payment page, saving the order on the way. The
 * constructor keeps the service and order it is given. OnAppearing fills the picker, but only when
 * both are null, then shows the details and the email. Picking a service sets selectedService.
 * Proceed checks the input and saves a new order once through ProductDataService.SaveOrder. It
 * keeps the order with its returned id and pushes ServiceOrder with that order and the trimmed
 * email.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.Sales;

/// <summary>
/// Places the order for a service (or resumes an unpaid one) and hands it to ServiceOrder, whose
/// payment gateway takes the payment. With no service and no order (RateChart) the member picks
/// one of the services not yet subscribed.
/// </summary>
public partial class PurchaseOrder : ContentPage
{
    /// <summary>
    /// When both fields are null the page works in picker mode. After the first successful save,
    /// selectedOrder holds the saved order, so later taps on Proceed reuse it instead of saving
    /// again.
    /// </summary>
    private EduService selectedService;
    private Order selectedOrder;
    private List<EduService> lstService = new List<EduService>();
    private ProductDataService productDataService = new ProductDataService();

    public PurchaseOrder(EduService service, Order order)
    {
        InitializeComponent();
        selectedService = service;
        selectedOrder = order;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            if (selectedService == null && selectedOrder == null)
            {
                // App.ActiveService is shared across the app and is fetched only while it is null,
                // so a list loaded earlier is reused as it is.
                if (App.ActiveService == null)
                {
                    App.ActiveService = await new EduService().GetServicesByStudentId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
                }
                // lstService keeps the same order as the picker's items, which lets
                // pickService_SelectedIndexChanged turn a picked index straight into a service.
                lstService = App.ActiveService.Where(x => x.IsSubcribed == false).ToList();
                pickService.ItemsSource = lstService.Select(x => x.ServiceName).ToList();
                pickService.IsVisible = true;
            }
            ShowOrder();
            // The email is filled only while the box is empty, so text the member typed survives
            // when the page appears again. A resumed order's email comes before the member's.
            if (string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                txtEmail.Text = selectedOrder?.MemberEmail ?? App.Member.Email;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PurchaseOrder.OnAppearing");
        }
    }

    /// <summary>
    /// When both a service and an order are set, the order's amount replaces the price line,
    /// because the order is checked last.
    /// </summary>
    private void ShowOrder()
    {
        if (selectedOrder != null)
        {
            lblOrderNo.Text = "Order No: " + selectedOrder.OrderNo;
            lblOrderNo.IsVisible = true;
        }
        if (selectedService != null)
        {
            lblServiceName.Text = selectedService.ServiceName;
            lblServiceDescription.Text = selectedService.ServiceDescription;
            lblSubscriptionDetail.Text = selectedService.SubscriptionDetail;
            lblAmount.Text = "Subscription Price: " + selectedService.SubcriptionRate + "  Offer Price: " + selectedService.OfferRate;
        }
        if (selectedOrder != null)
        {
            lblAmount.Text = "Order Amount: " + selectedOrder.OrderAmt;
        }
    }

    private void pickService_SelectedIndexChanged(object sender, EventArgs e)
    {
        // An index of -1 means nothing is picked, so the current service and labels stay as they
        // are.
        if (pickService.SelectedIndex == -1)
            return;
        selectedService = lstService[pickService.SelectedIndex];
        ShowOrder();
    }

    private async void btnProceed_Clicked(object sender, EventArgs e)
    {
        try
        {
            // A resumed order needs no service, so selectedService may stay null on that path.
            if (selectedService == null && selectedOrder == null)
            {
                await DisplayAlert(App.AppName, "Please select service", "Ok");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                await DisplayAlert(App.AppName, "Please enter email", "Ok");
                return;
            }
            // A new order is saved once; coming back from the payment page resumes the same order.
            if (selectedOrder == null)
            {
                Order order = new Order();
                order.SecurityKey = App.Member.SecurityKey;
                order.MemberId = App.Member.MemberId;
                order.MemberName = App.Member.SelectedStudent.FullName;
                order.MemberEmail = txtEmail.Text.Trim();
                order.MemberMobile = App.Member.PrimaryMobileNo;
                order.OrderDate = DateTime.Now;
                order.ServiceName = selectedService.ServiceName;
                order.OrderAmt = selectedService.SubcriptionRate;
                // With a subscription rate of 500 and an offer rate of 400, the order records
                // OrderAmt 500, Discount 100 and NetAmt 400.
                order.Discount = selectedService.SubcriptionRate - selectedService.OfferRate;
                order.NetAmt = selectedService.OfferRate;
                order.TotalSubscription = 1;
                order.lstOrderDetail = new List<OrderDetail>();
                order.lstOrderDetail.Add(new OrderDetail()
                {
                    MemberId = App.Member.MemberId,
                    EduService = selectedService,
                    Student = new Student() { StudentId = App.Member.SelectedStudent.StudentId },
                    Subscriptions = 1
                });
                // The call is synchronous and only an id above zero counts as placed. Any other
                // value alerts the member and stays on the page.
                long orderId = productDataService.SaveOrder(order);
                if (orderId > 0)
                {
                    order.OrderId = orderId;
                    selectedOrder = order;
                }
                else
                {
                    await DisplayAlert(App.AppName, "Order not placed. Please try again.", "Ok");
                    return;
                }
            }
            await Navigation.PushAsync(new ServiceOrder(selectedOrder, txtEmail.Text.Trim()));
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "PurchaseOrder.btnProceed_Clicked");
        }
    }
}

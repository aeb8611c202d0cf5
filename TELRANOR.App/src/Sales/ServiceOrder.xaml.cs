/*
 * Reloads an order and either sends the user to an online payment page or, when nothing is owed,
 * completes the order at once. OnAppearing fetches the order by id and keeps it in both order
 * fields. A positive net amount makes GetPostString build a form post whose hash covers fixed
 * fields, and this goes to the web view. The Navigated handler then watches for the configured
 * success or failure URL. On success it updates the order, then the Galravo user's subscription
 * count, and opens the assessment home page.
 */
using TELRANOR.App.Views.Galravo;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using TELRANOR.Core.Services;

namespace TELRANOR.App.Views.Sales;
public partial class ServiceOrder : ContentPage
{
    private string email;
    /// <summary>
    /// Compared by exact string equality with each navigated URL, so these must match the surl and
    /// furl values posted to the gateway.
    /// </summary>
    private static string SUCCESS_URL = Setting.payUMoneySuccessURI;
    private static string FAILED_URL = Setting.payUMoneyFailedURI;
    private ProductDataService productDataService = new ProductDataService();
    /// <summary>
    /// Placeholder only: the constructor replaces it, and OnAppearing replaces it again with the
    /// reloaded order.
    /// </summary>
    private Order selectedOrder = new Order();
    private Order order = new Order();
    public ServiceOrder(Order selectedOrder, string email)
    {
        InitializeComponent();
        this.selectedOrder = selectedOrder;
        this.email = email;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Amount, order number and details come from the service copy, not the object passed in,
        // before any update is sent.
        order = productDataService.GetOrderById(App.Member.SecurityKey, selectedOrder.OrderId);
        order.PaymentGatewayTranNo = "0";
        // From here both fields point to one object, so GetPostString reading selectedOrder and
        // order sees the same data.
        selectedOrder = order;
        // A zero or negative net amount skips the gateway and updates the order straight away.
        if (order.NetAmt > 0)
        {
            wvPay.url = Setting.payUMoneyPaymentURI;
            wvPay.PostData = GetPostString();
            wvPay.Navigated += WvPay_Navigated;
        }
        else
        {
            order.SecurityKey = App.Member.SecurityKey;
            var result = productDataService.UpdateOrder(order);
            if (result == true)
            {
                EduService oEduService = new EduService();
                // Refreshes the cached service list so the details page reflects the newly ordered
                // service.
                App.ActiveService = await oEduService.GetServicesByStudentId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
                await this.Navigation.PushAsync(new GDServicesDetail());
            }
        }
    }

    private async void WvPay_Navigated(object? sender, WebNavigatedEventArgs e)
    {
        // Only an exact match counts: a URL with an added query string or trailing slash takes
        // neither branch.
        if (e.Url == SUCCESS_URL)
        {

            order.SecurityKey = App.Member.SecurityKey;
            // If this update returns false, nothing further happens and the page does not
            // navigate.
            var result = productDataService.UpdateOrder(order);
            if (result == true)
            {
                GalravoUser galravoUser = new GalravoUser();
                galravoUser.Order = new Order();
                galravoUser.Order.OrderId = order.OrderId;
                galravoUser.TotalSubscription = order.TotalSubscription;
                galravoUser.SecurityKey = App.Member.SecurityKey;
                // The status only decides whether the user is reloaded; navigation below happens
                // once the order update succeeded.
                var status = await galravoUser.Update(galravoUser);
                if (status)
                {
                    await galravoUser.GetGalravoUser(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
                }
                await this.Navigation.PushAsync(new Galravo.AssessmentHome());

            }
        }
        else if (e.Url == FAILED_URL)
        {
            // The user stays on this page with the web view as it was.
            await DisplayAlert("Failed", "Your payment failed. Please try again.", "OK");
        }
    }

    private string GetPostString()
    {
        try
        {
            string hash = string.Empty;
            string hashString = string.Empty;
            decimal amount = selectedOrder.NetAmt;
            if (amount.ToString() != null && amount.ToString() != string.Empty)
            {
                string[] hashVarsSeq = "key|txnid|amount|productinfo|firstname|email|udf1|udf2|udf3|udf4|udf5|udf6|udf7|udf8|udf9|udf10".Split('|');
                hashString = "";
                foreach (string hashVarSeq in hashVarsSeq)
                {
                    if (hashVarSeq == "key")
                    {
                        hashString = hashString + Setting.payUMoneyKey;
                        hashString = hashString + "|";
                    }
                    else if (hashVarSeq == "txnid")
                    {
                        hashString = hashString + "OrderNo_" + order.OrderNo;
                        hashString = hashString + "|";
                    }
                    else if (hashVarSeq == "amount")
                    {
                        // "g29" drops trailing zeros, so 150.50 becomes "150.5"; the post body
                        // uses the same format, so the hashed and sent amounts agree.
                        hashString = hashString + Convert.ToDecimal(selectedOrder.NetAmt).ToString("g29");
                        hashString = hashString + "|";
                    }
                    else if (hashVarSeq == "productinfo")
                    {
                        // Uses only the first detail line; an empty list throws, and the catch
                        // returns "".
                        hashString = hashString + selectedOrder.lstOrderDetail[0].EduService.ServiceName.Trim();
                        hashString = hashString + "|";
                    }
                    else if (hashVarSeq == "firstname")
                    {
                        hashString = hashString + App.Member.FullName.Trim();
                        hashString = hashString + "|";
                    }
                    else if (hashVarSeq == "email")
                    {
                        hashString = hashString + email.Trim();
                        hashString = hashString + "|";
                    }
                    else
                    {
                        hashString = (hashString != null) ? hashString : "";
                        hashString = hashString + "|";
                    }
                }
                hashString = hashString + Setting.payUMoneySalt;
                // Generatehash512 already emits lowercase hex, so ToLower leaves it unchanged.
                hash = Generatehash512(hashString).ToLower();
                if (!string.IsNullOrEmpty(hash))
                {
                    // Each hashed field is built with the same expression as in the hash input;
                    // phone, surl, furl and service_provider are sent but not hashed.
                    var strPost = new System.Text.StringBuilder();
                    strPost.Append("key="); strPost.Append(Setting.payUMoneyKey); strPost.Append("&");
                    strPost.Append("txnid="); strPost.Append("OrderNo_" + order.OrderNo); strPost.Append("&");
                    strPost.Append("amount="); strPost.Append(Convert.ToDecimal(selectedOrder.NetAmt).ToString("g29")); strPost.Append("&");
                    strPost.Append("productinfo="); strPost.Append(selectedOrder.lstOrderDetail[0].EduService.ServiceName.Trim()); strPost.Append("&");
                    strPost.Append("firstname="); strPost.Append(App.Member.FullName.Trim()); strPost.Append("&");
                    strPost.Append("email="); strPost.Append(email.Trim()); strPost.Append("&");
                    strPost.Append("phone="); strPost.Append(App.Member.PrimaryMobileNo.Trim()); strPost.Append("&");
                    strPost.Append("surl="); strPost.Append(Setting.payUMoneySuccessURI); strPost.Append("&");
                    strPost.Append("furl="); strPost.Append(Setting.payUMoneyFailedURI); strPost.Append("&");
                    strPost.Append("hash="); strPost.Append(hash); strPost.Append("&");
                    strPost.Append("service_provider="); strPost.Append(Setting.payUMoneyServiceProvider);
                    return strPost.ToString();
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        catch (Exception ex)
        {
            // Any failure, such as a missing name or detail, yields an empty string that becomes
            // the web view's post data.
            return "";
        }
    }
    /// <summary>
    /// Returns the SHA-512 of the UTF-8 bytes as 128 lowercase hex characters.
    /// </summary>
    public string Generatehash512(string text)
    {
        byte[] message = System.Text.Encoding.UTF8.GetBytes(text);

        byte[] hashValue;
        System.Security.Cryptography.SHA512Managed hashString = new System.Security.Cryptography.SHA512Managed();
        string hex = ""; hashValue = hashString.ComputeHash(message);
        foreach (byte x in hashValue)
        {
            // "x2" gives two digits per byte, e.g. 0x0A becomes "0a".
            hex += String.Format("{0:x2}", x);
        }
        return hex;
    }

}

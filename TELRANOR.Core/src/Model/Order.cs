/*
 * Models a purchase order with its pricing, discount, tax and payment fields plus its OrderDetail
 * lines, and wraps the web API calls that read and update orders. Each query method builds a URL
 * by concatenating Setting.apiURI, a route and query parameters, then defers to a private
 * GetDataAsync that fetches a JSON array. ActicateOrder and ClaimOrder send a whole Order as JSON
 * with PUT and interpret a true/false body. Each call creates and disposes its own HttpClient and
 * turns failures into false or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using static TELRANOR.Core.Enum.Lists;
using System.Text.Json;

namespace TELRANOR.Core.Model
{
    public class Order
    {
        public string SecurityKey { get; set; }        
        public long OrderId { get; set; }        
        public long MemberId { get; set; }
        public string MemberName { get; set; }
        public string ServiceName { get; set; }    
        public string MemberEmail { get; set; }
        public string  MemberMobile { get; set; }
        public DateTime OrderDate { get; set; }
        public DateTime PaymentDate { get; set; }        
      
        public bool IsActive { get; set; }
        public bool IsOrderGenerated { get; set; }
        public string OrderNo { get; set; }
        public decimal OrderAmt { get; set; }
        public decimal Discount { get; set; }
        public decimal MembershipDiscount { get; set; }
        public  decimal RepurchaseDiscountRate { get; set; }
        public decimal EarnedGDCoin { get; set; }
        public decimal ReferralSaleBonus { get; set; }      
        public decimal ReferralBonusMemberId { get; set; }      
        public decimal NetAmt { get; set; }
        public decimal GSTRate { get; set; }
        public decimal GSTAmt { get; set; }
        public string GSTNo { get; set; }
        public Coupon Coupon { get; set; }
        public decimal UsedGDCoin { get; set; }
        public decimal BAShare { get; set; }
        public decimal EPShare { get; set; }
        public PaymentType PaymentType { get; set; }
        /// <summary>
        /// Nested detail lines travel inside the serialized Order, so ActicateOrder and ClaimOrder
        /// send them along with the header fields.
        /// </summary>
        public List<OrderDetail> lstOrderDetail { get; set; }
        
        public string PaymentGatewayTranNo { get; set; }
        public string PaymentDetails { get; set; }
        public string PaymentImage { get; set; }
        /// <summary>
        /// System.Text.Json writes byte arrays as base64 strings, so the image bytes travel as text
        /// in the JSON body next to the PaymentImage name.
        /// </summary>
        public byte[] PaymentImageData { get; set; }
        /// <summary>
        /// The telecaller is carried as a full Member object, not just an id.
        /// </summary>
        public Member TeleCaller { get; set; }
        public decimal LanuchingDiscount { get; set; }
        public decimal SalesExecutiveDiscount { get; set; }
        public decimal SiblingDiscount { get; set; }
        public decimal GroupDiscount { get; set; }
        public decimal MultiYearDiscount { get; set; }
        public decimal FranchiseCommission { get; set; }
        public int TotalSubscription { get; set; }


        /// <summary>
        /// memberId is appended as a number, and the list comes back as the route returns it, with
        /// no filtering here.
        /// </summary>
        public async Task<List<Order>> GetUnpaidOrderByMemberId(string securityKey, long memberId)
        {
            return await GetDataAsync(Setting.apiURI + "Product/GetUnpaidOrderByMemberId" + "?securityKey=" + securityKey + "&memberId=" + memberId );
        }
        public async Task<List<Order>> GetOrderByFranchiseId(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Product/GetOrderByFranchiseId" + "?securityKey=" + securityKey);
        }
        public async Task<List<Order>> GetTeamReport(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Product/GetTeamReport" + "?securityKey=" + securityKey);
        }
        public async Task<List<Order>> GetOrderByTelecaller(string securityKey, string startDate, string endDate)
        {
            // startDate and endDate are inserted as given, so their format must be whatever the
            // API expects; nothing here parses or checks them.
            return await GetDataAsync(Setting.apiURI + "Product/GetOrderByTelecaller" + "?securityKey=" + securityKey + "&startDate=" +startDate + "&endDate=" + endDate);
        }
        public async Task<List<Order>> GetOrderByMobileNo(string securityKey, string mobileNo)
        {
            return await GetDataAsync(Setting.apiURI + "Product/GetOrderByMobileNo" + "?securityKey=" + securityKey + "&mobileNo=" + mobileNo);
        }
        /// <summary>
        /// Returns the deserialized list directly. A fresh empty list comes back when the body is
        /// exactly [] or when an exception, such as a failed request or malformed JSON, is caught
        /// and logged. Default deserialization matches property names case-sensitively, so JSON
        /// fields must match the declared names to be filled.
        /// </summary>
        private async Task<List<Order>> GetDataAsync(string uri)
        {
            List<Order> lstOrder = new List<Order>();
            string res = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    res = await response.Content.ReadAsStringAsync();
                    if (res != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Order>>(res);
                    }
                    return lstOrder;
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstOrder;
                }
            }
        }
        /// <summary>
        /// Sends the order with PUT to the product/ActicateOrder route and maps the body through
        /// Convert.ToBoolean, which accepts True or False in any letter case. Any other body, or a
        /// transport error, is logged and reported as false, so false does not tell a rejection
        /// apart from a failure.
        /// </summary>
        public async Task<bool> ActicateOrder(Order order)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize<Order>(order), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PutAsync(Setting.apiURI + "product/ActicateOrder", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        /// <summary>
        /// Same flow as ActicateOrder against the product/ClaimOrder route; the caller gets back
        /// only true or false, never an updated order.
        /// </summary>
        public async Task<bool> ClaimOrder(Order order)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize<Order>(order), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PutAsync(Setting.apiURI + "product/ClaimOrder", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

    }
    /// <summary>
    /// One line of an order, linked back by OrderId. It holds the service bought, its validity
    /// period and unit, the student it is for, and how many subscriptions.
    /// </summary>
    public class OrderDetail
    {
        public string SecurityKey { get; set; }        
        public long OrderDetailId { get; set; }         
        public long OrderId { get; set; }  
        public long MemberId { get; set; } 
        public EduService EduService { get; set; }
        public int Validity { get; set; }
        public string ValidityType { get; set; }
        public Student Student { get; set; }
        public int Subscriptions { get; set; }
       public  async Task<List<OrderDetail>> GetOrderDetailsByOrderId(string securityKey, long orderId)
        {
            return await GetDataAsync(Setting.apiURI + "product/GetOrderDetailsByOrderId" + "?securityKey=" + securityKey + "&orderId=" + orderId);
        }
        /// <summary>
        /// Same fetch logic as in Order, except that its catch does not log, so a failed request or
        /// bad JSON just returns the empty list.
        /// </summary>
        private async Task<List<OrderDetail>> GetDataAsync(string uri)
        {
            List<OrderDetail> lstOrderDetail = new List<OrderDetail>();
            string res = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    res = await response.Content.ReadAsStringAsync();
                    if (res != "[]")
                    {
                        return JsonSerializer.Deserialize<List<OrderDetail>>(res); ;
                    }
                    return lstOrderDetail;
                }
                catch (Exception)
                {
                    return lstOrderDetail;
                }
            }
        }
    }
}

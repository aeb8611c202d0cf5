/*
 * Wraps the web API's Product endpoints in blocking calls. Each public method builds a URL from
 * Setting.apiURI and its query values, runs a private async helper on the thread pool, waits for
 * it, and then returns whatever the helper left in a field. The GET helpers replace a static list
 * with a fresh empty one and fill it by deserializing the JSON body. The POST and PUT helpers
 * serialize an Order and parse the body into orderId or success. Errors inside the helpers are
 * logged through ExceptionLog and swallowed, so callers get the field's empty or earlier value
 * instead of an exception.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    public class ProductRepository
    {
        /// <summary>
        /// PostOrderDataAsync fills this from the response body and SaveOrder returns it. Because
        /// it is static, all instances share it, and it keeps its value until the next successful
        /// save.
        /// </summary>
        private static long orderId;
        /// <summary>
        /// Each static list holds only the latest response for its type. The matching Get helper
        /// replaces it at the start of every request, and the public getter returns it after
        /// waiting.
        /// </summary>
        private static List<Order> lstOrder = new List<Order>();
        private static List<Coupon> lstCoupon = new List<Coupon>();
        private static List<Feature> lstFeature = new List<Feature>();
        private static List<Setting> lstSetting = new List<Setting>();
        
		/// <summary>
		/// Each Get helper sets this to true when the response body is exactly "[]".
		/// </summary>
		private bool NoRecordFound = false;
        /// <summary>
        /// Starts as true and is overwritten only when a PUT response parses, so UpdateOrder
        /// returns the earlier value when the request or the parse fails.
        /// </summary>
        private bool success = true;

        private Setting setting = new Setting();        
        private static Order order = new Order();
        private static Feature feature = new Feature();

        #region Public Functions

        #region Order - Get

        /// <summary>
        /// Get Order By MemberId
        /// </summary>
        public List<Order> GetOrderIdByMember(string securityKey, long memberId)
        {
            // Task.Run moves the async helper onto the thread pool and Wait blocks until it
            // finishes, so lstOrder is read only after the helper has replaced it. The caller gets
            // an empty list when the body is "[]" or the request fails.
            Task.Run(() => GetOrderDataAsync(Setting.apiURI + "Product/GetOrderIdByMember?securityKey=" + securityKey + "&memberId=" + memberId)).Wait();
            return lstOrder;
        }

        /// <summary>
        /// Get Order By OrderId
        /// </summary>
        public Order GetOrderById(string securityKey, long orderId)
        {
            // Indexes element 0 directly, so this needs the helper to leave at least one order in
            // lstOrder. An "[]" body or a logged failure leaves the list empty.
            Task.Run(() => GetOrderDataAsync(Setting.apiURI + "Product/GetOrderById?securityKey=" + securityKey + "&orderId=" + orderId)).Wait();
            return lstOrder[0];
        }

        /// <summary>
        /// Get Feature By FeatureId
        /// </summary>
        public Feature GetFeatureById(string securityKey, int featureId)
        {
            // Unlike GetOrderById, this returns null when nothing comes back, because lstFeature is
            // reset to empty before the request.
            Task.Run(() => GetFeatureDataAsync(Setting.apiURI + "Product/GetFeatureById?securityKey=" + securityKey + "&featureId=" + featureId)).Wait();
            return lstFeature.Count > 0 ? lstFeature[0] : null;
        }

        /// <summary>
        /// Get Setting
        /// </summary>
        public Setting GetSetting(string securityKey)
        {
            // Like GetFeatureById, this returns null when nothing comes back. The Setting.apiURI used here
            // is a static member, so it does not depend on the instance field setting.
            Task.Run(() => GetSettingDataAsync(Setting.apiURI + "Product/GetSetting?securityKey=" + securityKey)).Wait();
            return lstSetting.Count > 0 ? lstSetting[0] : null;
        }

        /// <summary>
        /// Get Coupon Details
        /// </summary>
        public List<Coupon> GetCoupon(string securityKey, string couponCode)
        {
            // The shared list itself is returned. The next GetCoupon call assigns a new list to
            // the field, so a list handed out earlier keeps its contents.
            Task.Run(() => GetCouponDataAsync(Setting.apiURI + "Product/GetCoupon?securityKey=" + securityKey + "&couponCode=" + couponCode)).Wait();
            return lstCoupon;
        }

        #endregion

        #region Order - Save       

        /// <summary>
        /// Save Order
        /// </summary>
        public long SaveOrder(Order order)
        {
            // The order parameter hides the static order field, which this call does not touch.
            // After the wait, orderId is returned; if the save fails, it still holds the last
            // saved id, or 0 before any save.
            Task.Run(() => PostOrderDataAsync(Setting.apiURI + "Product/SaveOrder", order)).Wait();
            return orderId;
        }
        #endregion

        #region Order - Update

        /// <summary>
        /// Update Order
        /// </summary>
        public bool UpdateOrder(Order order)
        {
            // Waits for the PUT to finish, then returns success as it stands, either freshly
            // parsed or left over from before.
            Task.Run(() => PutOrderDataAsync(Setting.apiURI + "Product/UpdateOrder", order)).Wait();
            return success;
        }
        #endregion

        #endregion	


        #region Order - Save & Update

        private async Task PostOrderDataAsync(string uri, Order order)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // System.Text.Json writes the Order's public properties under their C# names
                    // by default, so the API must accept that casing.
                    string json = JsonSerializer.Serialize(order);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    // The status code is not checked; the body is read whatever the outcome.
                    var response = await httpClient.PostAsync(uri, content);
                    var results = await response.Content.ReadAsStringAsync();
                    // The body must be plain integer text such as "42", which gives orderId 42.
                    // Any other text throws FormatException, which is logged and leaves orderId
                    // unchanged.
                    orderId = Convert.ToInt64(results);
                }
                catch (Exception ex)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself,
                    // and does not rethrow.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task PutOrderDataAsync(string uri, Order order)
        {
            string results = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string json = JsonSerializer.Serialize(order);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(uri, content);
                    results = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts "true" or "false" in any letter case, so a JSON
                    // boolean body parses. Any other text throws, and success keeps its earlier
                    // value.
                    success = Convert.ToBoolean(results);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        #endregion

        #region Order - Get

        private async Task GetOrderDataAsync(string uri)
        {
            // Replacing the list before the request means a failed or empty response leaves an
            // empty list rather than the orders from the previous call.
            lstOrder = new List<Order>();
            string results = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    results = await response.Content.ReadAsStringAsync();
                    // Only the exact text "[]" counts as no records. "[ ]" or other spacing goes
                    // on to deserialization, which also yields an empty list.
                    if (results == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // Default options match property names case-sensitively, so JSON keys must
                    // match the Order property names exactly. A key that does not match leaves
                    // that property at its default.
                    lstOrder = JsonSerializer.Deserialize<List<Order>>(results);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task GetCouponDataAsync(string uri)
        {
            // Follows the same reset, fetch and deserialize steps as GetOrderDataAsync, applied to
            // lstCoupon.
            lstCoupon = new List<Coupon>();
            string results = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    results = await response.Content.ReadAsStringAsync();
                    if (results == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstCoupon = JsonSerializer.Deserialize<List<Coupon>>(results);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task GetFeatureDataAsync(string uri)
        {
            // The feature list is cleared first. This is why GetFeatureById returns null instead of
            // a stale feature.
            lstFeature = new List<Feature>();
            string results = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    results = await response.Content.ReadAsStringAsync();
                    if (results == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstFeature = JsonSerializer.Deserialize<List<Feature>>(results);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task GetSettingDataAsync(string uri)
        {
            // The setting list is cleared first. This is why GetSetting returns null instead of
            // an old setting.
            lstSetting = new List<Setting>();
            string results = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {                    
                    // The base address comes from the static Setting.apiURI, so it must already be
                    // set before settings can be fetched.
                    var response = await httpClient.GetAsync(uri);
                    results = await response.Content.ReadAsStringAsync();
                    if (results == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstSetting = JsonSerializer.Deserialize<List<Setting>>(results);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        #endregion

    }
}

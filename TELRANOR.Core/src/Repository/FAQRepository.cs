/*
 * Fetches and saves FAQ entries through the web API with blocking calls: each public method runs
 * an async helper via Task.Run, waits, and returns the field the helper set. GetDataAsync fills
 * lstFAQ from the JSON array reply, and PostFAQDataAsync sets success from a true or false reply.
 * Both helpers log any caught exception and return normally.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    public class FAQRepository
    {
        /// <summary>
        /// This is an instance field, not static, so each FAQRepository keeps its own list between
        /// calls.
        /// </summary>
        List<FAQ> lstFAQ = new List<FAQ>();
        FAQ faq = new FAQ();
        bool success = true;
        Setting setting = new Setting();
        bool NoRecordFound;
        public List<FAQ> GetAllFAQ(string securityKey)
        {
            Task.Run(() => GetDataAsync(Setting.apiURI + "faq/GetFAQs?securityKey=" + securityKey)).Wait();
            return lstFAQ;
        }
        public bool SaveFAQ(FAQ faq)
        {
            Task.Run(() => PostFAQDataAsync(Setting.apiURI + "faq/SaveFAQ", faq)).Wait();
            return success;
        }
        /// <summary>
        /// lstFAQ is not cleared first. A "[]" reply or a caught error leaves the list from this
        /// instance's previous call, or the starting empty list on the first call.
        /// </summary>
        private async Task GetDataAsync(string uri)
        {
            string result = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // An error status does not throw. The body is still read and, unless it is
                    // exactly "[]", deserialized, which throws on non-array text and lands in the
                    // catch.
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstFAQ = System.Text.Json.JsonSerializer.Deserialize
                           <List<FAQ>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        private async Task PostFAQDataAsync(string uri, FAQ faq)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpContent = new StringContent(System.Text.Json.JsonSerializer.Serialize(faq), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, httpContent);
                    var result = await response.Content.ReadAsStringAsync();
                    // The reply must be "true" or "false" in any letter case. Other text throws,
                    // gets logged, and sets success to false.
                    if (Convert.ToBoolean(result))
                        success = true;
                    else success = false;
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

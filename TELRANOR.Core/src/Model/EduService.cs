/*
 * Fetches the services offered to one student, each with its normal and offer rates and a
 * subscribed flag. It uses one GET that yields an empty list when the reply is "[]" or unreadable,
 * or when the request fails.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// A paid service offered to a student, with its rates and whether the student has subscribed.
    /// </summary>
    public class EduService
    {
        public long ServiceId { get; set; }
        public string ServiceName { get; set; }
        public string ServiceDescription { get; set; }
        public string SubscriptionDetail { get; set; }
        /// <summary>
        /// Rates are decimal, so amounts from the JSON keep their exact decimal digits.
        /// </summary>
        public decimal SubcriptionRate { get; set; }
        public decimal OfferRate { get; set; }
        public bool IsSubcribed { get; set; }

        /// <summary>
        /// studentId is sent as written, so a 0 still produces "&amp;studentId=0".
        /// </summary>
        public async Task<List<EduService>> GetServicesByStudentId(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "Product/GetServicesByStudentId?securityKey=" + securityKey + "&studentId=" + studentId);
        }
        private async Task<List<EduService>> GetDataAsync(string uri)
        {
            List<EduService> lstEduService = new List<EduService>();
            string s = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    // A failed deserialize leaves lstEduService as the empty list, which the catch
                    // returns after logging.
                    if (s != "[]")
                        lstEduService = JsonSerializer.Deserialize<List<EduService>>(s);
                    return lstEduService;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstEduService;
                }
            }
        }
    }
}

/*
 * Models a school prospect record and wraps the web API calls for it. The record holds school
 * details, a Status, the assigned user and campaign, and a note. Four lookup methods differ only
 * in route and query parameters and share GetDataAsync, which fetches a JSON array. BulkUpdate
 * sends a list back with PUT and reads a true/false body. Each call owns and disposes its own
 * HttpClient, and errors are logged and returned as an empty list or false.
 */
using System;
using System.Text.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class Prospect
    {
        public string SecurityKey { get; set; }
        public long ProspectId { get; set; }
        public Status Status { get; set; }
        public long SchoolId { get; set; }
        public string SchoolName { get; set; }
        public string UdiseNo { get; set; }
        public string District { get; set; }
        public string Tahsil { get; set; }
        public string Village { get; set; }
        public string SchoolType { get; set; }
        public string ManagementType { get; set; }
        public string ContactNo { get; set; }
        public int Students { get; set; }
        public long UserId { get; set; }
        public long CampaignId { get; set; }
        public DateTime TranDate { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Reuses the Prospect shape for log rows, so which fields are filled depends on what the
        /// route returns; fields without a match keep their defaults.
        /// </summary>
        public async Task<List<Prospect>> GetSchoolLog(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "WAMsg/GetSchoolLog" + "?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<List<Prospect>> GetProspectByStatus(string securityKey, long statusId, long campaignId, int contactCount)
        {
            return await GetDataAsync(Setting.apiURI + "WAMsg/GetProspectByStatus" + "?securityKey=" + securityKey + "&statusId=" + statusId + "&campaignId=" + campaignId + "&contactCount=" + contactCount);
        }
        /// <summary>
        /// keyword is appended without encoding, so a caller passing text with reserved URL
        /// characters must escape it first.
        /// </summary>
        public async Task<List<Prospect>> SearchSchool(string securityKey, string keyword)
        {
            return await GetDataAsync(Setting.apiURI + "WAMsg/SearchSchool" + "?securityKey=" + securityKey + "&keyword=" + keyword);
        }
        public async Task<List<Prospect>> GetProspectByUserId(string securityKey, long statusId, long campaignId, long userId)
        {
            return await GetDataAsync(Setting.apiURI + "WAMsg/GetProspectByUserId" + "?securityKey=" + securityKey + "&statusId=" + statusId + "&campaignId=" + campaignId + "&userId=" + userId);
        }

        /// <summary>
        /// Returns an empty list for an exact [] body or for any exception, which is caught and
        /// logged. Otherwise it returns whatever the deserializer produces from the body.
        /// </summary>
        private async Task<List<Prospect>> GetDataAsync(string uri)
        {
            List<Prospect> lstProspect = new List<Prospect>();
            string res = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    res = await response.Content.ReadAsStringAsync();
                    if (res != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Prospect>>(res);
                    }
                    return lstProspect;
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstProspect;
                }
            }
        }
        /// <summary>
        /// Sends the whole list in one PUT to WAMsg/UpdateProspectStatus and returns
        /// Convert.ToBoolean of the body directly. A body such as "1" is not accepted by that
        /// conversion, so it throws, is logged, and is reported as false.
        /// </summary>
        public async Task<bool> BulkUpdate(List<Prospect> lstProspect)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize<List<Prospect>>(lstProspect), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PutAsync(Setting.apiURI + "WAMsg/UpdateProspectStatus", content);
                    string result = await response.Content.ReadAsStringAsync();
                    return Convert.ToBoolean(result);
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
    }
}

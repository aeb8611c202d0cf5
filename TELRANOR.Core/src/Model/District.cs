/*
 * Lists districts either for every state or, with a state id appended to the query, for one state.
 * Both calls share a reader that returns an empty list instead of failing.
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
    /// District name list, loaded through the common API, for all states or for one state.
    /// </summary>
    public class District
    {
        public long DistrictId { get; set; }
        public string DistrictName { get; set; }

        public async Task<List<District>> GetDistrict(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Common/GetDistrict?securityKey=" + securityKey);
        }
        /// <summary>
        /// A stateId of 0 is still sent, as "&amp;stateId=0"; what the server does with it is not
        /// shown here.
        /// </summary>
        public async Task<List<District>> GetDistrict(string securityKey, long stateId)
        {
            return await GetDataAsync(Setting.apiURI + "Common/GetDistrict?securityKey=" + securityKey + "&stateId=" + stateId);
        }
        private async Task<List<District>> GetDataAsync(string uri)
        {
            var lstDistrict = new List<District>();
            string apiResponse = null;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    // Only an exact "[]" skips parsing. Any other body is deserialized, and if
                    // that throws, the list returned is still the empty one made at the start.
                    if (apiResponse != "[]")
                    {
                        lstDistrict = JsonSerializer.Deserialize<List<District>>(apiResponse);
                    }
                    return lstDistrict;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstDistrict;
                }
            }
        }
    }
}

/*
 * Expert model with one lookup that asks the web API for experts matching a mobile number. The
 * lookup sends a GET through GetDataAsync, which returns the parsed list, or an empty list for a
 * "[]" reply or any failure, without logging.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.VidnyanGanga
{
    public class VGHCExpert
    {
        public long ExpertId { get; set; }
        public string ExpertName { get; set; }
        public string ExpertMobile { get; set; }

        /// <summary>
        /// The list is returned as the server sent it; an empty list comes from either a "[]" reply
        /// or a failed request, and the two cannot be told apart here.
        /// </summary>
        public async Task<List<VGHCExpert>> CheckVGHCExpert(string securityKey, string mobileNo)
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/CheckVGHCExpert?securityKey=" + securityKey + "&mobileNo=" + mobileNo);
        }

        private async Task<List<VGHCExpert>> GetDataAsync(string uri)
        {
            List<VGHCExpert> lstExpert = new List<VGHCExpert>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    if(result != "[]")
                    {
                        return System.Text.Json.JsonSerializer.Deserialize<List<VGHCExpert>>(result);
                    }
                    else
                    {
                        return lstExpert;
                    }
                }
                catch (Exception e)
                {
                    return lstExpert;
                }
            }
        }
    }
}

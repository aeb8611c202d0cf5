/*
 * Village model with one call that fetches the villages of a sub-district from the web API. The
 * URL carries the security key and sub-district id, and GetDataAsync parses the reply as a JSON
 * array, returning an empty list on "[]" or failure. Unlike the VGHC list calls, this one logs
 * failures through ExceptionLog.SaveErrorLog.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class Village
    {
        public string SecurityKey { get; set; }
        public long VillageId { get; set; }
        public string VillageName { get; set; }
        public string Pincode { get; set; }
        public SubDistrict SubDistrict { get; set; }
        public string IntroImage { get; set; }
        public bool IsTownPortal { get; set; }

        public async Task<List<Village>> GetVillageBySubDistrictId(string securityKey, long subDistrictId)
        {
            return await GetDataAsync(Setting.apiURI + "Common/GetDistrict?securityKey=" + securityKey + "&subDistrictId=" + subDistrictId);
        }

        private async Task<List<Village>> GetDataAsync(string uri)
        {
            List<Village> lstVillage = new List<Village>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        // Fully qualified because this file does not import System.Text.Json; a
                        // body that is not a JSON array throws and is logged in the catch.
                        return System.Text.Json.JsonSerializer.Deserialize<List<Village>>(result);
                    }
                    else
                    {
                        return lstVillage;
                    }
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                    return lstVillage;
                }
            }
        }
    }
}

/*
 * SubDistrict model with a single lookup: GetSubDistrict builds a Common/GetSubDistrict query for
 * a district, and GetDataAsync fetches it into a list. The list starts empty and is replaced only
 * when the body is not "[]". A "[]" body therefore returns the empty list, and so does every
 * caught failure, after it is logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class SubDistrict
    {
        public string SecurityKey { get; set; }
        public Int64 SubDistrictId { get; set; }
        public String SubDistrictName { get; set; }
        public District District { get; set; }

        public async Task<List<SubDistrict>> GetSubDistrict(string securityKey, long districtId)
        {

            return await GetDataAsync(Setting.apiURI + "Common/GetSubDistrict?securityKey=" + securityKey + "&districtId=" + districtId);
        }

        private async Task<List<SubDistrict>> GetDataAsync(string uri)
        {
            List<SubDistrict> lstSubDistrict = new List<SubDistrict>();
            string s = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {

                    s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    // Here the result is assigned first and returned on one shared path. A body of
                    // "null" therefore deserializes to null, and that null is returned.
                    if (s != "[]")
                        lstSubDistrict = JsonSerializer.Deserialize<List<SubDistrict>>(s);
                    return lstSubDistrict;

                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstSubDistrict;
                }
            }
        }
    }
}

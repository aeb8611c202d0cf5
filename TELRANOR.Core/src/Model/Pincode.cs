/*
 * Holds a pincode record and fetches the pincodes for a sub-district from the web API. It builds a
 * query URL and passes it to GetDataAsync, which returns the deserialized JSON array, or an empty
 * list when the body is [] or an exception is caught and logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;


namespace TELRANOR.Core.Model
{
    public class Pincode
    {
        public long PincodeId { get; set; }       
        public string PincodeNumber { get; set; }
      public async Task<List<Pincode>> GetPincodeBySubDistrictId(string securityKey, long subDistrictId)
        {
            // The request targets the Common/GetDistrict route with subDistrictId as its query
            // parameter, so the results follow whatever that route returns.
            return await GetDataAsync(Setting.apiURI + "Common/GetDistrict" + "?securityKey=" + securityKey + "&subDistrictId=" + subDistrictId);
        }
        private async Task<List<Pincode>> GetDataAsync(string uri)
        {
            List<Pincode> lstPincode = new List<Pincode>();
            string res = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    res = await response.Content.ReadAsStringAsync();
                    if (res != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Pincode>>(res); ;
                    }
                    return lstPincode;
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstPincode;
                }
            }
        }
    }
}

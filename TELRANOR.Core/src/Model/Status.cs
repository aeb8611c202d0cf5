/*
 * Status model that also acts as its own API client. The two public methods build a GET URL under
 * Setting.apiURI with the key and filter in the query string, and GetDataAsync fetches the reply
 * and deserializes it into a list of Status. No call lets an exception escape: failures and an
 * empty "[]" body both yield an empty list.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class Status
    {
        #region properties
        public Int64 StatusId { get; set; }
        public String StatusName { get; set; }
        public int Count { get; set; }
        #endregion

        #region functions

        public async Task<List<Status>> GetStatuswiseContactsByCaller(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "marketing/GetStatuswiseContactsByCaller?securityKey=" + securityKey );
        }
        public async Task<List<Status>> GetStatusByType(string securityKey,string statusType)
        {
            return await GetDataAsync(Setting.apiURI + "marketing/GetStatusByType?securityKey=" + securityKey + "&statusType=" + statusType);
        }

        private async Task<List<Status>> GetDataAsync(string uri)
        {
            List<Status> lstStatus = new List<Status>();
            string s = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    // Only the exact text "[]" takes this shortcut. A "[ ]" body still goes to the
                    // deserializer, which also gives an empty list.
                    if (s != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Status>>(s);
                    }
                    else
                    {
                        return lstStatus;
                    }

                }
                catch (Exception ex)
                {
                    // Logs the immediate inner exception when there is one, otherwise the
                    // exception itself, then falls back to the empty list.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstStatus;
                }
            }
        }
        #endregion
    }
}

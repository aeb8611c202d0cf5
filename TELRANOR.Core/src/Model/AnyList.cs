/*
 * Fetches a generic list of id and title pairs from the Institute/GetMasterList endpoint and
 * parses the JSON reply into AnyList objects; GetMasterList builds the query and GetDataAsync
 * performs the request.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class AnyList
    {
        public string SecurityKey { get; set; }
        public long IndexId { set; get; }
        public string Title { set; get; }

        public async Task<List<AnyList>> GetMasterList(string securityKey, string listType, long languageId)
        {
            // Example: securityKey k, listType State and languageId 2 give Setting.apiURI followed
            // by Institute/GetMasterList?securityKey=k&listType=State&languageId=2.
            return await GetDataAsync(Setting.apiURI + "Institute/GetMasterList?securityKey=" + securityKey + "&listType=" + listType + "&languageId=" + languageId);
        }

        private async Task<List<AnyList>> GetDataAsync(string uri)
        {
            List<AnyList> lstMaster = new List<AnyList>();
            string strResponse = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    // Exactly [] returns the empty list without parsing; GetAsync does not throw
                    // on an error status, so any other body is parsed, and one that is not JSON
                    // throws into the catch.
                    if (strResponse != "[]")
                    {
                        return JsonSerializer.Deserialize<List<AnyList>>(strResponse);
                    }
                    else
                    {
                        return lstMaster;
                    }
                }
                catch (Exception ex)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself,
                    // then still returns an empty list rather than failing.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstMaster;
                }
            }
        }
    }
}

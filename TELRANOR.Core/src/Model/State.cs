/*
 * Loads the list of states from the web API. GetState adds the security key to the Common/GetState
 * URL, and GetDataAsync deserializes the reply unless it is exactly [].
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class State
    {
        public long StateId { get; set; }
        public string StateName { get; set; }

        public async Task<List<State>> GetState(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Common/GetState?securityKey=" + securityKey);
        }
        /// <summary>
        /// Any exception is logged and the empty list made at the start is returned, so a failed
        /// call looks the same as a reply with no states.
        /// </summary>
        private async Task<List<State>> GetDataAsync(string uri)
        {
            var lstState = new List<State>();
            string apiResponse = null;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    if (apiResponse != "[]")
                    {
                        lstState = JsonSerializer.Deserialize<List<State>>(apiResponse);
                    }
                    return lstState;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstState;
                }
            }
        }
    }
}

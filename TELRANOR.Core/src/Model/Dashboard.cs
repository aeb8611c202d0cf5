/*
 * Three dashboard queries, for franchise, BA and science exhibition rows, each build a GET address
 * from Setting.apiURI, the route and the security key. They share one reader that turns the reply
 * into a list.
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
    /// One title and value row of a dashboard. IdentityKey names the row so a page can open its
    /// detail.
    /// </summary>
    public class Dashboard
    {
        public string Title { get; set; }
        public string Value { get; set; }
        public string IdentityKey { get; set; }

        public async Task<List<Dashboard>> GetFranchiseDashboard(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Marketing/GetFranchiseDashboard?securityKey=" + securityKey);
        }

        public async Task<List<Dashboard>> GetBADashboard(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Marketing/GetBADashboard?securityKey=" + securityKey);
        }

        public async Task<List<Dashboard>> GetSEDashboard(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetSEDashboard?securityKey=" + securityKey);
        }

        /// <summary>
        /// A failed request, or a body that cannot be parsed as rows, is logged and yields the
        /// empty list made at the start.
        /// </summary>
        private async Task<List<Dashboard>> GetDataAsync(string uri)
        {
            List<Dashboard> lstDashboard = new List<Dashboard>();
            string response = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // The body is read whatever the status code, so an error reply is parsed like
                    // data.
                    response = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    // "[]" would parse to an empty list as well; matching it exactly just skips
                    // the parse.
                    if (response != "[]")
                        return JsonSerializer.Deserialize<List<Dashboard>>(response);
                    else
                        return lstDashboard;
                }
                catch (Exception exception)
                {
                    ExceptionLog.SaveErrorLog((exception.InnerException ?? exception).ToString());
                    return lstDashboard;
                }
            }
        }
    }
}

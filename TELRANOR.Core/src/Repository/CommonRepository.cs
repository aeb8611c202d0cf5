/*
 * Sends view-log and error-log entries to the remote Common service as blocking GET requests with
 * the values in the query string. It returns the service's boolean reply, which GetDataAsync
 * parses into NoRecordFound.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Net.Http;
using System.Threading.Tasks;


namespace TELRANOR.Core.Repository
{
    public class CommonRepository
    {
        bool success = true;
        private bool NoRecordFound = false;
        Setting setting = new Setting();
        public bool SaveViewLog(string securityKey,string section, long entryId)
        {
            Task.Run(() => GetDataAsync(Setting.apiURI + "Common/SaveViewLog?securityKey=" + securityKey + "&section=" + section + "&entryId=" + entryId)).Wait();
            // NoRecordFound is not reset before the request. If the call or the parse fails, the
            // method returns the previous reply's value, or false on a fresh instance.
            return NoRecordFound;
        }
        public bool SaveErrorLog(string securityKey, string error, string errorOn, string functionName)
        {
            // functionName is appended to errorOn with no separator, so "Home" and "Load" give
            // "HomeLoad". Only the combined errorOn is sent.
            errorOn += functionName;
            Task.Run(() => GetDataAsync(Setting.apiURI + "Common/SaveErrorLog?securityKey=" + securityKey + "&error=" + error + "&errorOn=" + errorOn)).Wait();
            return NoRecordFound;
        }

        private async Task GetDataAsync(string uri)
        {

            string response = null;
            using var httpClient = new HttpClient();
            try {
                var res = await httpClient.GetAsync(uri);
                response = await res.Content.ReadAsStringAsync();
                // Convert.ToBoolean accepts "true" or "false" in any letter case, with surrounding
                // whitespace. Any other body throws and is logged below.
                NoRecordFound = Convert.ToBoolean(response);
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
    }
}

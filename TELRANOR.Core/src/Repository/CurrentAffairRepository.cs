/*
 * Fetches current affairs for a date and language, and saves new ones, through the remote
 * CurrentAffair service. Each call blocks on a private async helper run through Task.Run.
 * GetDataAsync replaces lstAffairs each time, leaving it empty on a "[]" reply or a failure.
 * PostCurrentAffairDataAsync sets success on every path: from the service's boolean reply, or to
 * false when anything throws.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;


namespace TELRANOR.Core.Repository
{
    public class CurrentAffairRepository
    {
        /// <summary>
        /// Per-instance, unlike the static lists in ContentRepository. Each GetAffairsByDate call
        /// replaces it.
        /// </summary>
        List<CurrentAffair> lstAffairs = new List<CurrentAffair>();
        bool success = true;
        private bool NoRecordFound = false;
        Setting setting = new Setting();
        public List<CurrentAffair> GetAffairsByDate(string securityKey,string affairDate ,long languageId)
        {
            // affairDate is put into the URL as given, and languageId is appended as a number.
            Task.Run(() => GetDataAsync(Setting.apiURI + "CurrentAffair/GetAffairsByDate?securityKey=" + securityKey + "&affairDate=" + affairDate + "&languageId=" + languageId)).Wait();
            return lstAffairs;
        }
        public bool SaveCurrentAffair(CurrentAffair affair)
        {
            Task.Run(() => PostCurrentAffairDataAsync(Setting.apiURI + "CurrentAffair/SaveCurrentAffair",affair)).Wait();
            // If posting throws, success is set to false.
            return success;
        }
        private async Task GetDataAsync(string uri)
        {
            // Reset before the request so that a failure or an empty reply cannot hand back the
            // previous date's affairs.
            lstAffairs = new List<CurrentAffair>();
            string response = null;
            using var httpClient = new HttpClient();
            try
            {
                var res = await httpClient.GetAsync(uri);
                response = await res.Content.ReadAsStringAsync();
                if (response == "[]")
                {
                    NoRecordFound = true;
                    return;
                }
                lstAffairs = JsonSerializer.Deserialize<List<CurrentAffair>>(response);
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
        private async Task PostCurrentAffairDataAsync(string uri,CurrentAffair affair )
        {
            using var httpClient = new HttpClient();
            try
            {
                // Serialized with System.Text.Json defaults, so property names go out exactly as
                // declared on CurrentAffair.
                var Content = new StringContent(JsonSerializer.Serialize(affair), Encoding.UTF8, "application/json");
                // The reply body must be exactly parseable as a boolean; anything else is logged
                // and sets success to false.
                if (Convert.ToBoolean(await(await httpClient.PostAsync(uri, Content)).Content.ReadAsStringAsync()))
                {
                    success = true;
                }
                else
                    success = false;
            }
            catch (Exception ex)
            {
                success = false;
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
    }
}

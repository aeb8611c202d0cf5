/*
 * Loads all exam alerts from the remote ExamAlert service with one blocking GET that carries only
 * the security key. The result goes into a static list, which the public method returns.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;


namespace TELRANOR.Core.Repository
{
    public class ExamAlertRepository
    {
        /// <summary>
        /// Static, so every ExamAlertRepository instance reads and replaces the same list.
        /// </summary>
        static List<ExamAlert> lstExamAlert = new List<ExamAlert>();
        bool success = true;
        private long memberId;
        private bool NoRecordFound = false;
        Setting setting = new Setting();
        public List<ExamAlert> GetAllExamAlert(string securityKey)
        {
            Task.Run(() => GetDataAsync(Setting.apiURI + "ExamAlert/GetAllExamAlert?securityKey=" + securityKey)).Wait();
            return lstExamAlert;
        }
        private async Task GetDataAsync(string uri)
        {
            // Cleared before the request so that a "[]" reply or a logged failure returns an empty
            // list.
            lstExamAlert = new List<ExamAlert>();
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
                lstExamAlert = JsonSerializer.Deserialize<List<ExamAlert>>(response);
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, so a caller of GetAllExamAlert sees the same
                // empty list for an error as for having no alerts.
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
    }
}

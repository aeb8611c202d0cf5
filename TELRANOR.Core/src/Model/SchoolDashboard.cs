/*
 * Holds one row of school dashboard counts and fetches such rows from three Report endpoints of
 * the web API. Each public fetch method builds a GET address from Setting.apiURI, the endpoint
 * name and its query values, then awaits GetDataAsync. GetDataAsync downloads the body and turns
 * it into a list of rows. Failures are logged and give an empty list, so callers get a list rather
 * than an exception. The fetch methods read no instance state, so any instance can call them.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class SchoolDashboard
    {
        #region Property
        public string SecurityKey { get; set; }
        public string Title { get; set; }
        public long Staff { get; set; }
        public long Boys { get; set; }
        public long Girls { get; set; }
        public long Others { get; set; }
        public long Admissions { get; set; }
        public long Divisions { get; set; }
        /// <summary>
        /// Computed on each read and never stored, for example Boys 120, Girls 110 and Others 2
        /// give 232. It has no setter, so a value for it in incoming JSON is not applied, unlike
        /// TotalSchoolStudent.
        /// </summary>
        public long TotalStudent
        {
            get { return Boys + Girls + Others; }
        }
        public long TotalSchoolStudent { get; set; }
        public int Assessments { get; set; }
        public int RevisionTest { get; set; }
        public int Logins { get; set; }
        public int TodayAssessments { get; set; }
        public int TodayRevisionTest { get; set; }
        #endregion

        #region GetData
        public async Task<List<SchoolDashboard>> GetSchoolScholarFacts(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "Report/GetSchoolScholarFacts?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }

        public async Task<List<SchoolDashboard>> GetSchoolFacts(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "Report/GetSchoolFacts?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }

        public async Task<List<SchoolDashboard>> GetStudentStatBySchoolId(string securityKey, long schoolId, long languageId)
        {
            return await GetDataAsync(Setting.apiURI + "Report/GetStudentStatBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId + "&languageId=" + languageId);
        }

        private async Task<List<SchoolDashboard>> GetDataAsync(string uri)
        {
            List<SchoolDashboard> lstFacts = new List<SchoolDashboard>();
            string response = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // A non-success status does not throw here, so its body is still read and
                    // parsed below.
                    response = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    // Only an exact "[]" body skips parsing and returns the empty list. Other
                    // bodies are parsed with default System.Text.Json options, which match
                    // property names case-sensitively.
                    if (response != "[]")
                        return JsonSerializer.Deserialize<List<SchoolDashboard>>(response);
                    else
                        return lstFacts;
                }
                catch (Exception exception)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself.
                    ExceptionLog.SaveErrorLog((exception.InnerException ?? exception).ToString());
                    return lstFacts;
                }
            }
        }
        #endregion
    }
}

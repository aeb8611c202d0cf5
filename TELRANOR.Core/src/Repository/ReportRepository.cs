/*
 * Exposes the web API's Report endpoints as blocking calls that return lists. Each public method
 * builds a URL from Setting.apiURI, the endpoint name and its query values, runs one of two
 * private async helpers on the thread pool, and waits. It then returns the instance field that
 * helper filled: lstGroupTitle for GroupReport results or lstReportRow for ReportColumn results.
 * The helpers start from a fresh empty list, deserialize the JSON body into it, and log and
 * swallow any exception, so a failed or empty request returns an empty list. Unlike the static
 * lists in ProductRepository, these lists belong to each instance, so separate repository objects
 * do not share results.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    public class ReportRepository
    {
        /// <summary>
        /// Holds the result of the latest GroupReport request on this instance. Each request
        /// assigns a new list, so lists returned earlier do not change.
        /// </summary>
        List<GroupReport> lstGroupTitle = new List<GroupReport>();
        /// <summary>
        /// Holds the latest ReportColumn result in the same way, filled only through
        /// GetReportRowDataAsync.
        /// </summary>
        List<ReportColumn> lstReportRow = new List<ReportColumn>();

		/// <summary>
		/// Set to true by either helper when the body is exactly "[]".
		/// </summary>
		private bool NoRecordFound = false;
        private bool success = true;
        private Setting setting = new Setting();

        /// <summary>
        /// Every GroupReport getter has this shape, and only the endpoint name and query parameters
        /// differ. Ids are appended in default long formatting; for example, schoolId 7 becomes
        /// "&amp;schoolId=7".
        /// </summary>
        public List<GroupReport> GetAllSocialCategoryRecordBySchoolId(string securityKey, long schoolId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllSocialCategoryRecordBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllSocialCategoryRecordBySectionId(string securityKey, long sectionId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllSocialCategoryRecordBySectionId?securityKey=" + securityKey + "&sectionId=" + sectionId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllStudentRecordBySectionId(string securityKey, long sectionId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllStudentRecordBySectionId?securityKey=" + securityKey + "&sectionId=" + sectionId)).Wait();
            return lstGroupTitle;
        }

        /// <summary>
        /// The query key is AdmissionId with a capital A, matching the parameter name, and the API
        /// receives that exact key.
        /// </summary>
        public List<GroupReport> GetLeavingCertificateByAdmissionId(string securityKey, long AdmissionId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetLeavingCertificateByAdmissionId?securityKey=" + securityKey + "&AdmissionId=" + AdmissionId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetBonafideByAdmissionId(string securityKey, long AdmissionId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetBonafideByAdmissionId?securityKey=" + securityKey + "&AdmissionId=" + AdmissionId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetStudentProfileByAdmissionId(string securityKey, long AdmissionId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetStudentProfileByAdmissionId?securityKey=" + securityKey + "&AdmissionId=" + AdmissionId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllEnrollmentofGirlsBySchoolId(string securityKey, long schoolId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllEnrollmentofGirlsBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId)).Wait();
            return lstGroupTitle;
        }
        public List<GroupReport> GetAllClassWiseBoysAndGirlsRatioBySchoolId(string securityKey, long schoolId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllClassWiseBoysAndGirlsRatioBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllStudentAttendanceBySectionId(string securityKey, long sectionId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllStudentAttendanceBySectionId?securityKey=" + securityKey + "&sectionId=" + sectionId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllStudentBySectionId(string securityKey, long sectionId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllStudentBySectionId?securityKey=" + securityKey + "&sectionId=" + sectionId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllClassesBySchoolId(string securityKey, long schoolId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllClassesBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllStaffBySchoolId(string securityKey, long schoolId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllStaffBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllSchools(string securityKey)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllSchools?securityKey=" + securityKey)).Wait();
            return lstGroupTitle;
        }

        public List<GroupReport> GetAllStudentsBySchoolId(string securityKey, long schoolId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetAllStudentsBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId)).Wait();
            return lstGroupTitle;
        }

        /// <summary>
        /// tranDate is sent as text exactly as given, so its format must be one the API accepts.
        /// </summary>
        public List<GroupReport> GetPrincipalDashboard(string securityKey, string tranDate, long schoolId)
        {
            Task.Run(() => GetGroupReportDataAsync(Setting.apiURI + "Report/GetPrincipalDashboard?securityKey=" + securityKey + "&tranDate=" + tranDate + "&schoolId=" + schoolId)).Wait();
            return lstGroupTitle;
        }

        /// <summary>
        /// startDate and endDate are appended unchanged. Results come back as ReportColumn rows
        /// through GetReportRowDataAsync, not as GroupReport items.
        /// </summary>
        public List<ReportColumn> GetAttendanceStatusByCandidate(string securityKey, string startDate, string endDate)
        {
            Task.Run(() => GetReportRowDataAsync(Setting.apiURI + "Report/GetAttendanceStatusByCandidate?securityKey=" + securityKey + "&startDate=" + startDate + "&endDate=" + endDate)).Wait();
            return lstReportRow;
        }

        public List<ReportColumn> GetAttendanceStatusByDivision(string securityKey, string startDate, long clientId, long standardId, long divisionId)
        {
            // All five values go into the query in this order. A value of 0 is sent as "0", not
            // left out.
            Task.Run(() => GetReportRowDataAsync(Setting.apiURI + "Report/GetAttendanceStatusByDivision?securityKey=" + securityKey + "&startDate=" + startDate + "&clientId=" + clientId + "&standardId=" + standardId + "&divisionId=" + divisionId)).Wait();
            return lstReportRow;
        }

        #region Get - GroupReport 
        private async Task GetGroupReportDataAsync(string uri)
        {
            // Resetting first means a failure returns an empty list instead of the previous
            // report.
            lstGroupTitle = new List<GroupReport>();
            string results = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // The response status is not checked. An error page body fails JSON parsing,
                    // which the catch logs, and the empty list remains.
                    var response = await httpClient.GetAsync(uri);
                    results = await response.Content.ReadAsStringAsync();
                    if (results == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // Deserialization uses default options, so JSON property names must match
                    // GroupReport's property names, including case.
                    lstGroupTitle = JsonSerializer.Deserialize<List<GroupReport>>(results);
                }
                catch (Exception ex)
                {
                    // The inner exception is logged when present, otherwise the exception itself,
                    // and nothing is rethrown. The public getter therefore cannot tell a failure
                    // from an empty result.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        #endregion

        #region Get - ReportRow 
        private async Task GetReportRowDataAsync(string uri)
        {
            // Follows the same steps as GetGroupReportDataAsync, but targets lstReportRow.
            lstReportRow = new List<ReportColumn>();
            string results = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    results = await response.Content.ReadAsStringAsync();
                    if (results == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // The same default, case-sensitive name matching applies to ReportColumn
                    // properties.
                    lstReportRow = JsonSerializer.Deserialize<List<ReportColumn>>(results);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        #endregion
    }
}

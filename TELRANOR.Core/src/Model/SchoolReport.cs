/*
 * Asks SchoolReport endpoints of the web API to produce various school lists, and gets a yes or no
 * back from each. Every public method builds a GET address from Setting.apiURI, the endpoint name
 * and its query values, then awaits GetDataAsync. GetDataAsync reads the reply body as text and
 * converts it to a bool. None of these methods reads instance state, including Field1 to Field10
 * and SecurityKey, so any instance can call them.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class SchoolReport
    {
        #region Property
        public string SecurityKey { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string Field6 { get; set; }
        public string Field7 { get; set; }
        public string Field8 { get; set; }
        public string Field9 { get; set; }
        public string Field10 { get; set; }
        #endregion


        public async Task<bool> ShowStudentListBySocialCategoryId(string securityKey, long categoryId, string categoryName, long schoolId)
        {
            // The category is sent both by id and by name in the same request.
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowStudentListBySocialCategoryId?securitykey=" + securityKey + "&schoolId=" + schoolId + "&categoryId=" + categoryId + "&categoryName=" + categoryName);
        }
        public async Task<bool> ShowStudentListClasswise(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowStudentListClasswise?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<bool> ShowBoysListClasswise(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowBoysListClasswise?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<bool> ShowGirlsListClasswise(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowGirlsListClasswise?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<bool> ShowStudentAadharList(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowStudentAadharList?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<bool> ShowStudentContactNo(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowStudentContactNo?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<bool> ShowStudentListSocialCategorywise(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowStudentListSocialCategorywise?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<bool> ShowStaffList(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowStaffList?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<bool> ShowClassTeacherList(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowClassTeacherList?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<bool> ShowSubjectTeacherList(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "SchoolReport/ShowSubjectTeacherList?securitykey=" + securityKey + "&schoolId=" + schoolId);
        }
        /// <summary>
        /// Returns true only when the body parses as boolean true. Convert.ToBoolean on a string
        /// accepts "True" or "False" in any letter case, with surrounding whitespace allowed, so
        /// "true" gives true. A quoted "\"true\"", an empty body or any other text throws
        /// FormatException and lands in the catch. A false result therefore means either the server
        /// said false or the call failed.
        /// </summary>
        private async Task<bool> GetDataAsync(string uri)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // A non-success status does not throw, so an error body reaches the conversion
                    // below.
                    var response = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();

                    return Convert.ToBoolean(response);

                }
                catch (Exception exception)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself,
                    // and reports the failure as false instead of rethrowing.
                    Helper.ExceptionLog.SaveErrorLog((exception.InnerException ?? exception).ToString());
                    return false;
                }
            }
        }
    }
}

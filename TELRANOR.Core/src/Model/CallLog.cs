/*
 * Holds a call-log record and exchanges it with a web API: a record is serialized to JSON with
 * System.Text.Json and posted, or a list of records is fetched by GET and deserialized. Each
 * public method builds its URL from Setting.apiURI, a controller path and a query string, and all
 * reads go through the private GetDataAsync. Both saves read the response body as a boolean, and
 * any exception is passed to ExceptionLog and turned into false, so a rejected save and a failed
 * request both return false.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Competition;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class CallLog
    {
        public string SecurityKey { get; set; }
        public long LogId { get; set; }
        public SchoolReg School { get; set; }
        public Member Member { get; set; }
        public string Note { get; set; }
        public DateTime CreateDate { get; set; }
        public Status Status { get; set; }
        public string NextCallingDate { get; set; }
        public int CallNo { get; set; }
        public CallingContact Contact { get; set; }
        public bool IsAllocateCalls { get; set; }

        /// <summary>
        /// Overwrites SecurityKey, School and Note on this instance, then sends the whole object,
        /// so any property already set, such as Member, Status or CallNo, is posted too. School is
        /// replaced by a new SchoolReg whose only set value is SchoolId.
        /// </summary>
        public async Task<bool> Save(string securityKey, long schoolId, string note)
        {
            SecurityKey = securityKey;
            School = new SchoolReg();
            School.SchoolId = schoolId;
            Note = note;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize<CallLog>(this), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(Setting.apiURI + "Competition/SaveSchoolCallLog", content);
                    string responseString = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts only "true" or "false", in any case and with
                    // surrounding whitespace allowed. Any other body, such as an HTML error page,
                    // throws FormatException, which the catch logs and returns as false.
                    if (Convert.ToBoolean(responseString))
                    {
                        return true;
                    }
                    else return false;
                }
                catch (Exception ex)
                {

                    // Logs the inner exception when there is one, otherwise the outer one, so a
                    // wrapped network error is recorded by its cause.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        /// <summary>
        /// Posts the argument, not this instance, and sends it to the Marketing controller instead
        /// of Competition. The instance's own properties are not used.
        /// </summary>
        public async Task<bool> Save(CallLog callLog)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize<CallLog>(callLog), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(Setting.apiURI + "Marketing/SaveCallLog", content);
                    string responseString = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseString))
                    {
                        return true;
                    }
                    else return false;
                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        public async Task<List<CallLog>> GetCallerDayReportStatuswise(string securityKey, string date)
        {
            // The date string goes into the query exactly as given, so its format is set by the
            // caller.
            string uri = Setting.apiURI + "Marketing/GetCallerDayReportStatuswise?securityKey=" + securityKey + "&date=" + date;
            return await GetDataAsync(uri);
        }

        public async Task<List<CallLog>> GetCallerDayReport(string securityKey, string date)
        {
            string uri = Setting.apiURI + "Marketing/GetCallerDayReport?securityKey=" + securityKey + "&date=" + date;
            return await GetDataAsync(uri);
        }

        public async Task<List<CallLog>> GetCallHistory(string securityKey, long allocationId)
        {
            string uri = Setting.apiURI + "Marketing/GetCallHistory?securityKey=" + securityKey + "&allocationId=" + allocationId;
            return await GetDataAsync(uri);
        }

        public async Task<List<CallLog>> GetCallLogBySchoolId(string securityKey, long schoolId)
        {
            string uri = Setting.apiURI + "Competition/GetCallLogBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId;
            return await GetDataAsync(uri);
        }


        /// <summary>
        /// A body of exactly "[]" returns a new empty list without parsing. Any other body is
        /// deserialized. A request or JSON error is logged and also returns the empty list, so an
        /// empty result can mean either no rows or a failed call.
        /// </summary>
        private async Task<List<CallLog>> GetDataAsync(string uri)
        {
            List<CallLog> lstCallLog = new List<CallLog>();
            string content = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {

                    HttpResponseMessage response = await client.GetAsync(uri);
                    content = await response.Content.ReadAsStringAsync();
                    if (content != "[]")
                    {
                        // By default property names are matched case-sensitively, so JSON keys
                        // must match the property names exactly.
                        return JsonSerializer.Deserialize<List<CallLog>>(content);
                    }
                    else
                        return lstCallLog;
                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstCallLog;
                }

            }
        }
    }
}

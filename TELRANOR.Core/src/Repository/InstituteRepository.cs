/*
 * Talks to the institute web API with blocking calls. Each public method builds a URL, runs
 * GetInstituteDataAsync or PutInstituteDataAsync on the thread pool through Task.Run, and waits.
 * It then returns the static lstInstitute or the success field that the helper set. The GET
 * helpers follow one pattern: replace a static list with an empty one, request the URI,
 * deserialize the JSON array reply into the list, and leave it empty on a "[]" reply or a caught,
 * logged error. The POST and PUT helpers send an Institute as JSON and parse the plain-text reply.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;

namespace TELRANOR.Core.Repository
{
    public class InstituteRepository
    {
        /// <summary>
        /// Starts true. PutInstituteDataAsync assigns it in both branches and in its catch, so
        /// UpdateInstitute returns the outcome of its own request.
        /// </summary>
        bool success = true;
        Setting setting = new Setting();
        /// <summary>
        /// Static, so each list is one object shared by every InstituteRepository instance. The
        /// helpers replace a list instead of clearing it, so a list returned earlier keeps its
        /// contents.
        /// </summary>
        static List<District> lstDistrict = new List<District>();
        static List<SubDistrict> lstSubDistrict = new List<SubDistrict>();
        static List<Institute> lstInstitute = new List<Institute>();
        long memberId;
        bool NoRecordFound;
        public bool UpdateInstitute(Institute institute)
        {
            Task.Run(() => PutInstituteDataAsync(Setting.apiURI + "Institute/UpdateInstitute", institute)).Wait();
            return success;
        }
        public List<Institute> GetOpenInstituteByTahsilId(string securityKey , long tahsilId)
        {
            // tahsilId is joined by concatenation, so tahsilId 7 gives &tahsilId=7. securityKey is
            // appended without URL encoding.
            Task.Run(() => GetInstituteDataAsync(Setting.apiURI + "Institute/GetOpenInstituteByTahsilId?securityKey=" + securityKey + "&tahsilId=" + tahsilId)).Wait();
            return lstInstitute;
        }
        public List<Institute> GetSchoolListByBA(string securityKey, long memberId)
        {
            // The memberId parameter is sent as userId and hides the memberId field, which is left
            // untouched.
            Task.Run(() => GetInstituteDataAsync(Setting.apiURI + "Institute/GetSchoolListByBA?securityKey=" + securityKey + "&userId=" + memberId)).Wait();
            return lstInstitute;
        }
        public List<Institute> GetInstituteByTahsilId(string securityKey, long tahsilId)
        {
            Task.Run(() => GetInstituteDataAsync(Setting.apiURI + "Institute/GetInstituteByTahsilId?securityKey=" + securityKey + "&tahsilId=" + tahsilId)).Wait();
            return lstInstitute;
        }
        public Institute GetInstituteByCandidateId(string securityKey)
        {
            Task.Run(() => GetInstituteDataAsync(Setting.apiURI + "Institute/GetInstituteByCandidateId?securityKey=" + securityKey)).Wait();
            // Only the first institute of the reply array is returned. An empty array, a failed
            // request or a body that does not parse leaves the list empty and yields null.
            if (lstInstitute.Count > 0)
                return lstInstitute[0];
            else return null;
        }

        public List<Institute> GetInstituteByMemberId(string securityKey)
        {
            Task.Run(() => GetInstituteDataAsync(Setting.apiURI + "Institute/GetInstituteByMemberId?securityKey=" + securityKey)).Wait();
            return lstInstitute;
        }
        /// <summary>
        /// Same pattern as GetInstituteDataAsync, applied to the static lstDistrict.
        /// </summary>
        private async Task GetDistrictDataAsync(string uri)
        {
            lstDistrict = new List<District>();
            string result = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstDistrict = System.Text.Json.JsonSerializer.Deserialize
                           <List<District>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        /// <summary>
        /// Same pattern as GetInstituteDataAsync, applied to the static lstSubDistrict.
        /// </summary>
        private async Task GetTahsilDataAsync(string uri)
        {
            lstSubDistrict = new List<SubDistrict>();
            string result = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstSubDistrict = System.Text.Json.JsonSerializer.Deserialize
                           <List<SubDistrict>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        private async Task GetInstituteDataAsync(string uri)
        {
            // Reset before the request so that the empty-reply and exception paths leave the list
            // empty instead of holding the previous call's institutes.
            lstInstitute = new List<Institute>();
            string result = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // GetAsync does not throw for an error status. The body is read anyway and,
                    // unless it is exactly "[]", deserialized, so a non-array error body throws
                    // into the catch.
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // Default serializer options apply, so property names match Institute
                    // case-sensitively. "[ ]" with a space also ends up here and yields an empty
                    // list.
                    lstInstitute = System.Text.Json.JsonSerializer.Deserialize
                           <List<Institute>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        /// <summary>
        /// Unlike PostCandidateDataAsync in ExamRepository, memberId is not zeroed first, so a
        /// failed post leaves whatever value it held before.
        /// </summary>
        private async Task PostInstituteDataAsync(string uri, Institute institute)
        {
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpContent = new StringContent(System.Text.Json.JsonSerializer.Serialize(institute), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, httpContent);
                    result = await response.Content.ReadAsStringAsync();
                    // A reply of 42 gives 42. Text that is not a whole number throws
                    // FormatException and a value beyond the Int64 range throws OverflowException;
                    // both are caught and logged.
                    memberId = Convert.ToInt64(result);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        private async Task PutInstituteDataAsync(string uri, Institute institute)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpContent = new StringContent(System.Text.Json.JsonSerializer.Serialize(institute), Encoding.UTF8, "application/json");
                    // The status code is not checked; only the reply text decides success.
                    var response = await httpClient.PutAsync(uri, httpContent);
                    var result = await response.Content.ReadAsStringAsync();
                    // The body must read "true" or "false" in any letter case. Other text throws a
                    // FormatException, which is logged and sets success to false.
                    if (Convert.ToBoolean(result))
                        success = true;
                    else success = false;
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

/*
 * Represents a subject assigned to a school class and wraps the web API calls for it. Save posts
 * the whole instance as JSON. Delete and the three listing methods send GET requests with their
 * parameters concatenated into the query string. GetDataAsync turns a JSON array into
 * SchoolSubject objects, and DeleteDataAsync reads the reply as a boolean. Both log any exception
 * and fall back to an empty list or false.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
   public class SchoolSubject
    {
        public string SecurityKey { get; set; }
        public long SchoolSubjectId { get; set; }
        public School School { get; set; }
        public SchoolClass SchoolClass { get; set; }
        public Subject Subject { get; set; }
        /// <summary>
        /// No method here sets or reads this; it is only carried in the JSON sent and received.
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// Sets subject, class, school and security key, then posts the whole instance to
        /// Client/SaveClassSubject. SchoolSubjectId and IsChecked go out with their current values.
        /// Returns true only when the reply body parses as true; any other reply, or an exception,
        /// gives false.
        /// </summary>
        public async Task<bool> Save(string securityKey, long classId, long subjectId, long schoolId)
        {
            Subject = new Subject();
            Subject.SubjectId = subjectId;
            SchoolClass = new SchoolClass();
            SchoolClass.ClassId = classId;
            SecurityKey = securityKey;
            School = new School();
            School.SchoolId = schoolId;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var objData = JsonSerializer.Serialize(this);
                    var content = new StringContent(objData, Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "Client/SaveClassSubject", content);
                    var apiResponse = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(apiResponse))
                        return true;
                    else
                        return false; 
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Deletion goes through DeleteDataAsync, which uses HTTP GET rather than DELETE, with the
        /// id in the query string.
        /// </summary>
        public async Task<bool> Delete(string securityKey, long schoolSubjectId)
        {
            return await DeleteDataAsync(Setting.apiURI + "Client/DeleteClassSubject?securityKey=" + securityKey + "&schoolSubjectId=" + schoolSubjectId);
        }

        /// <summary>
        /// Takes the same parameters as GetSubjectByClassId but calls a different endpoint,
        /// Client/GetClassSubject. Both return an empty list for [] or on failure.
        /// </summary>
        public async Task<List<SchoolSubject>> GetClassSubject(string securityKey, long classId, long schoolId, long languageId)
        {
            return await GetDataAsync(Setting.apiURI + "Client/GetClassSubject?securityKey=" + securityKey + "&schoolId=" + schoolId + "&languageId=" + languageId + "&classId=" + classId);
        }

        public async Task<List<SchoolSubject>> GetSubjectByClassId(string securityKey, long classId, long schoolId, long languageId)
        {
            return await GetDataAsync(Setting.apiURI + "Client/GetSubjectByClassId?securityKey=" + securityKey + "&schoolId=" + schoolId + "&languageId=" + languageId + "&classId=" + classId);
        }

        /// <summary>
        /// Keyed by section and staff instead of by class and school.
        /// </summary>
        public async Task<List<SchoolSubject>> GetSubjectByStaffId(string securityKey, long sectionId, long staffId, long languageId)
        {
            return await GetDataAsync(Setting.apiURI + "Client/GetSubjectByStaffId?securityKey=" + securityKey + "&staffId=" + staffId + "&languageId=" + languageId + "&sectionId=" + sectionId);
        }

        private async Task<List<SchoolSubject>> GetDataAsync(string uri)
        {
            var lstSchoolSubject = new List<SchoolSubject>();
            string apiResponse = null;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    if (apiResponse != "[]")
                    {
                        return JsonSerializer.Deserialize<List<SchoolSubject>>(apiResponse);
                    }
                    return lstSchoolSubject;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstSchoolSubject;
                }
            }
        }

        /// <summary>
        /// Sends GET, not DELETE, and maps the reply text through Convert.ToBoolean. True in any
        /// case means success; false, null, unparsable text or any exception all give false.
        /// </summary>
        private async Task<bool> DeleteDataAsync(string uri)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    var apiResponse = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(apiResponse))
                        return true;
                    else
                        return false; 
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
    }
}

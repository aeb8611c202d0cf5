/*
 * Sends a class division (section) record to a web API and reads division lists back from it. The
 * two Save overloads and Update overwrite this instance's fields with their arguments, wrapping
 * each id in a new nested object. They then serialise the whole instance as JSON and treat the
 * response body as a boolean. UpdateClassTeacher sends the instance as it already stands, without
 * setting anything. The three lookup methods build query-string URLs and share GetDataAsync, which
 * deserialises the response into a list. Every call creates and disposes its own HttpClient, logs
 * any exception through ExceptionLog and returns false or an empty list instead of throwing.
 */
using TELRANOR.Core.Enum;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Task;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Class division (section) of a school. The Save and Update methods fill this instance from
    /// their arguments and serialise it as the request body.
    /// </summary>
    public class SchoolDivision
    {
        /// <summary>
        /// For POST and PUT this travels inside the JSON body; the lookup methods pass their own
        /// key in the query string instead.
        /// </summary>
        public string SecurityKey { get; set; }
        public long DivisionId { get; set; }
        public School School { get; set; }
        public SchoolClass SchoolClass { get; set; }
        public string DivisionName { get; set; }
        public int StudentCapacity { get; set; }
        public SchoolStaff ClassTeacher { get; set; }
        /// <summary>
        /// Save, Update and UpdateClassTeacher never clear these lists or Task. JsonSerializer
        /// writes every public property, so whatever they hold at call time goes into the request
        /// body.
        /// </summary>
        public List<TeacherSubjectSection> lstTeacherSubject { get; set; }
        public List<Student> lstStudent { get; set; }
        public List<LeaveRequest> lstLeaveRequests { get; set; }
        public List<LeaveRequest> lstLeaves { get; set; }
        public List<Attendance> lstAttendance { get; set; }
        public LearningMedium LearningMedium { get; set; }
        public SchoolBoard SchoolBoard { get; set; }
        public int TotalEnrollment { get; set; }
        public int AppDownload { get; set; }
        public StudentTask Task { get; set; }

        /// <summary>
        /// Builds minimal nested objects carrying only ids, then posts this instance to
        /// Client/SaveClassSection. It overwrites any existing values on the instance.
        /// </summary>
        public async Task<bool> Save(string securityKey, long classId, string sectionName, int studentCapacity, long learningMediumId, long classTeacherId, long schoolId, long schoolAcademicYearId,long boardId)
        {
            // Only the id fields of the nested objects get values; everything else on them keeps
            // its default when serialised.
            SecurityKey = securityKey;
            School = new School();
            School.SchoolId = schoolId;
            // The academic year hangs off School, so its id is sent nested under School rather
            // than at the top level.
            School.SchoolAcademicYear = new SchoolAcademicYear();
            School.SchoolAcademicYear.SchoolAcademicYearId = schoolAcademicYearId;
            SchoolClass = new SchoolClass();
            SchoolClass.ClassId = classId;
            DivisionName = sectionName;
            this.StudentCapacity = studentCapacity;
            LearningMedium = new LearningMedium();
            LearningMedium.LearningMediumId = learningMediumId;
            ClassTeacher = new SchoolStaff();
            ClassTeacher.StaffId = classTeacherId;
            SchoolBoard = new SchoolBoard();
            SchoolBoard.BoardId = boardId;
            // The client is disposed when this block ends, whether the method returns normally or
            // through the catch.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // Serialisation happens here, after every assignment above, so the body
                    // reflects the arguments plus any other public properties set earlier on the
                    // instance.
                    var json = JsonSerializer.Serialize(this);
                    StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    // The route is joined to Setting.apiURI by plain concatenation, so apiURI has
                    // to end with a path separator for a valid URL.
                    HttpResponseMessage httpResponseMessage = await httpClient.PostAsync(Setting.apiURI + "Client/SaveClassSection", stringContent);
                    // The HTTP status code is never checked. An error response is read like any
                    // other, and unless its body is a boolean text, Convert.ToBoolean throws and
                    // the catch returns false.
                    string responseResult = await httpResponseMessage.Content.ReadAsStringAsync();
                    // True only when the body parses as the boolean true. Non-boolean text throws
                    // and is caught, giving false.
                    if (Convert.ToBoolean(responseResult))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself.
                    // For example, an HttpRequestException that wraps a socket error is logged as
                    // the socket error.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }

        }
        /// <summary>
        /// Same request as the overload above; only the parameter order differs, with securityKey
        /// sixth. Keep the two overloads in step when fields change.
        /// </summary>
        public async Task<bool> Save(long classId, string sectionName, int studentCapacity, long learningMediumId, long classTeacherId, string securityKey, long schoolId, long schoolAcademicYearId, long boardId)
        {
            // Identical assignments to the first overload. A change to the fields sent must be
            // made in both places.
            SecurityKey = securityKey;
            School = new School();
            School.SchoolId = schoolId;
            School.SchoolAcademicYear = new SchoolAcademicYear();
            School.SchoolAcademicYear.SchoolAcademicYearId = schoolAcademicYearId;
            SchoolClass = new SchoolClass();
            SchoolClass.ClassId = classId;
            DivisionName = sectionName;
            this.StudentCapacity = studentCapacity;
            LearningMedium = new LearningMedium();
            LearningMedium.LearningMediumId = learningMediumId;
            ClassTeacher = new SchoolStaff();
            ClassTeacher.StaffId = classTeacherId;
            SchoolBoard = new SchoolBoard();
            SchoolBoard.BoardId = boardId;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // Posts to the same Client/SaveClassSection route as the first overload, so
                    // the server cannot tell the two overloads apart.
                    var json = JsonSerializer.Serialize(this);
                    StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage httpResponseMessage = await httpClient.PostAsync(Setting.apiURI + "Client/SaveClassSection", stringContent);
                    string responseResult = await httpResponseMessage.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseResult))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }

        }
        /// <summary>
        /// Sends this instance, not the schoolClassSection argument, so the caller must set the
        /// fields on the object it calls this on.
        /// </summary>
        public async Task<bool> UpdateClassTeacher(SchoolDivision schoolClassSection)
        {
            // The argument is never read in this method.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // With no assignments beforehand, DivisionId, ClassTeacher and the other
                    // fields must already hold the intended values, for example from an earlier
                    // Update or a list item returned by GetDataAsync.
                    var json = JsonSerializer.Serialize(this);
                    StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    // Uses PUT to a "user" route rather than the "Client" routes used by the other
                    // methods.
                    HttpResponseMessage httpResponseMessage = await httpClient.PutAsync(Setting.apiURI + "user/UpdateClassTeacher", stringContent);
                    string responseResult = await httpResponseMessage.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseResult))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }

        }

        /// <summary>
        /// Sets the same fields as Save, the board included, and also DivisionId.
        /// </summary>
        public async Task<bool> Update(string securityKey, long sectionId, long classId, string sectionName, int studentCapacity, long learningMediumId, long classTeacherId, long schoolId, long schoolAcademicYearId, long boardId)
        {
            // DivisionId identifies the row to update; Save leaves it at whatever the instance
            // already held.
            DivisionId = sectionId;
            // Every nested object is replaced, so values a caller put on School, SchoolClass and
            // the rest before this call are lost.
            SecurityKey = securityKey;
            School = new School();
            School.SchoolId = schoolId;
            School.SchoolAcademicYear = new SchoolAcademicYear();
            School.SchoolAcademicYear.SchoolAcademicYearId = schoolAcademicYearId;
            SchoolClass = new SchoolClass();
            SchoolClass.ClassId = classId;
            DivisionName = sectionName;
            this.StudentCapacity = studentCapacity;
            LearningMedium = new LearningMedium();
            LearningMedium.LearningMediumId = learningMediumId;
            ClassTeacher = new SchoolStaff();
            ClassTeacher.StaffId = classTeacherId;
            SchoolBoard = new SchoolBoard();
            SchoolBoard.BoardId = boardId;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var json = JsonSerializer.Serialize(this);
                    StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    // Unlike Save this uses PUT. The result follows the same boolean-body rule,
                    // with parse failures and network errors giving false.
                    HttpResponseMessage httpResponseMessage = await httpClient.PutAsync(Setting.apiURI + "Client/UpdateClassSection", stringContent);
                    string responseResult = await httpResponseMessage.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseResult))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }

        }
        /// <summary>
        /// languageId is passed through to the server unchanged.
        /// </summary>
        public async Task<List<SchoolDivision>> GetClassSectionBySchoolId(string securityKey, long schoolId, long languageId)
        {
            // The values are appended in the order shown. The query parameter names must match
            // what the server expects, since nothing else checks them.
            return await GetDataAsync(Setting.apiURI + "Client/GetClassSectionBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId + "&languageId=" + languageId);
        }
        public async Task<List<SchoolDivision>> GetDivisionByStandardId(string securityKey, long standardId, long schoolId)
        {
            // Here schoolId comes last and there is no languageId, unlike the other two lookups.
            return await GetDataAsync(Setting.apiURI + "Client/GetDivisionByStandardId?securityKey=" + securityKey + "&standardId=" + standardId + "&schoolId=" + schoolId);
        }
        public async Task<List<SchoolDivision>> GetClassSectionByStaffId(string securityKey, long staffId, long languageId)
        {
            // This query spells the staff parameter "StaffId" with a capital S, while the other
            // lookups use lower-case names.
            return await GetDataAsync(Setting.apiURI + "Client/GetClassSectionByStaffId?securityKey=" + securityKey + "&StaffId=" + staffId + "&languageId=" + languageId);
        }
        /// <summary>
        /// Logs any exception and returns an empty list. The exact text "[]" also yields an empty
        /// list without parsing.
        /// </summary>
        private async Task<List<SchoolDivision>> GetDataAsync(string uri)
        {
            // Starts as an empty list so the "[]" branch and the catch both return an empty list,
            // not null.
            List<SchoolDivision> lstClassSection = new List<SchoolDivision>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri);
                    result = await httpResponseMessage.Content.ReadAsStringAsync();
                    // The comparison is exact. A body such as "[ ]" with a space skips this
                    // shortcut and goes to the deserialiser, which also yields an empty list.
                    if (result != "[]")
                    {
                        // By default System.Text.Json matches property names case-sensitively, so
                        // a server field whose case differs is left at its default. A body of JSON
                        // null deserialises to null, and that null is returned.
                        lstClassSection = JsonSerializer.Deserialize<List<SchoolDivision>>(result);
                        return lstClassSection;
                    }
                    else
                    {
                        return lstClassSection;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    // If deserialisation throws, the assignment above never happens, so this is
                    // still the empty list created at the start.
                    return lstClassSection;
                }
            }

        }
    }
}

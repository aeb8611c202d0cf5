/*
 * Wraps a set of HTTP endpoints under Setting.apiURI plus "client/" as blocking methods for
 * schools, classes, students, timetables, holidays, leave requests and attendance. Each public
 * method builds a URL or takes a model, runs one private async helper on the thread pool, and
 * waits for it to finish. GET helpers replace a per-type list field with the JSON array from the
 * reply, and the public method returns that list or its first element. Save and update helpers
 * send the model as JSON and store the reply's true or false in the shared success field, which
 * the public method then returns. Request and parse errors are caught and logged inside the
 * helpers, so callers see an empty list, null or false instead of an exception.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    /// <summary>
    /// Calls on one instance share the list fields and success, so two calls running at once on
    /// different threads can overwrite each other's result before it is returned.
    /// </summary>
    public class SchoolRepository
    {
        #region Variables Declarations
        /// <summary>
        /// Holds the School rows from the latest GetClientDataAsync call. GetSchoolByPincode
        /// returns the whole list, while the single-school getters return its element 0 or null.
        /// </summary>
        List<School> lstClient = new List<School>();
        
        /// <summary>
        /// Holds the Student rows from the latest GetStudentDataAsync call, used by
        /// GetClassSectionStudent.
        /// </summary>
        List<Student> lstStudent = new List<Student>();
        /// <summary>
        /// Shared by the six methods that call GetSchoolClassDataAsync: GetSubject,
        /// GetTeacherSubjectMapping, GetAllStandard, GetStandardByClient, GetStandardByTeacher and
        /// GetDivisionByStandard. It holds the rows of whichever of them ran last.
        /// </summary>
        List<SchoolClass> lstClass = new List<SchoolClass>();        
        /// <summary>
        /// Holds the rows from the latest GetTeacherSubjectDataAsync call, returned by
        /// GetTeachingSubjectByTeacherId.
        /// </summary>
        List<TeacherSubjectSection> lstTeacherSubject = new List<TeacherSubjectSection>();        
        /// <summary>
        /// Shared by GetAttendanceInfo, which returns only its first element, and
        /// GetMyClassStudent, which returns the whole list.
        /// </summary>
        List<SchoolDivision> lstClassSection = new List<SchoolDivision>();
        /// <summary>
        /// Holds the holiday rows from the latest GetHolidayDataAsync call.
        /// </summary>
        List<SchoolHoliday> lstHoliday = new List<SchoolHoliday>();
        /// <summary>
        /// Shared by GetTimetableBySection and GetTimetableByStaffId, which both fill it through
        /// GetTimetableDataAsync.
        /// </summary>
        List<SchoolTimetable> lstTimetable = new List<SchoolTimetable>();
        /// <summary>
        /// Holds the rows from the latest GetLeaveRequestDataAsync call.
        /// </summary>
        List<LeaveRequest> lstLeaveRequest = new List<LeaveRequest>();
        /// <summary>
        /// Holds the Subject rows from the latest GetSchoolSubjectDataAsync call.
        /// </summary>
        List<Subject> lstSchoolSubject = new List<Subject>();

        /// <summary>
        /// Every GET helper sets this to true when the reply body is exactly "[]". No shown code
        /// sets it back to false, so after one empty reply it stays true for the life of the
        /// instance.
        /// </summary>
        bool NoRecordFound;
        /// <summary>
        /// Shared by every save method and starts as true. Each save sets it from the reply, or to
        /// false when the request or the parse fails.
        /// </summary>
        bool success = true;
        Setting setting = new Setting();

        #endregion 

        #region Business Methods

        #region Get

        /// <summary>
        /// Puts three values in the query string. For example, sectionId 5 and languageId 2 give
        /// "client/GetSubjectBySectionId?securityKey=&lt;key&gt;&amp;sectionId=5&amp;languageId=2"
        /// after Setting.apiURI. The path is appended with no separator added.
        /// </summary>
        public List<Subject> GetSubjectBySectionId(string securityKey, long sectionId, long languageId)
        {
            // Task.Run moves the async helper onto the thread pool, and Wait blocks the calling
            // thread until it ends. The helper catches its own request and parse errors, so
            // whatever list it left in the field is what comes back.
            Task.Run(async () => await GetSchoolSubjectDataAsync(Setting.apiURI + "client/GetSubjectBySectionId?securityKey=" + securityKey + "&sectionId=" + sectionId.ToString() + "&languageId=" + languageId.ToString())).Wait();

            // Returns the field's current list object. Later calls give the field a new list
            // rather than clearing this one, so a list already handed out keeps its rows.
            return lstSchoolSubject;
        }

        /// <summary>
        /// Only the security key goes into the query, so which admission's requests come back is
        /// decided by the server from that key.
        /// </summary>
        public List<LeaveRequest> GetLeaveRequestByAdmissionId(string securityKey)
        {
            Task.Run(async () => await GetLeaveRequestDataAsync(Setting.apiURI + "client/GetLeaveRequestByAdmissionId?securityKey=" + securityKey)).Wait();

            return lstLeaveRequest;
        }

        /// <summary>
        /// Fills the same lstTimetable field as GetTimetableByStaffId. The list returned is this
        /// call's result, because the helper replaces the field before Wait returns.
        /// </summary>
        public List<SchoolTimetable> GetTimetableBySection(string securityKey,long sectionId, long languageId)
        {
            Task.Run(async () => await GetTimetableDataAsync(Setting.apiURI + "client/GetTimetableBySection?securityKey=" + securityKey + "&sectionId=" + sectionId.ToString() + "&languageId=" + languageId.ToString())).Wait();

            return lstTimetable;
        }

        /// <summary>
        /// Same as GetTimetableBySection, except the query filters by staffId rather than
        /// sectionId.
        /// </summary>
        public List<SchoolTimetable> GetTimetableByStaffId(string securityKey, long staffId, long languageId)
        {
            Task.Run(async () => await GetTimetableDataAsync(Setting.apiURI + "client/GetTimetableByStaffId?securityKey=" + securityKey + "&staffId=" + staffId.ToString() + "&languageId=" + languageId.ToString())).Wait();

            return lstTimetable;
        }

        /// <summary>
        /// The academic year id is sent as its decimal string, for example 12 becomes
        /// "&amp;schoolAcademicYearId=12".
        /// </summary>
        public List<SchoolHoliday> GetSchoolHoliday(string securityKey, long schoolAcademicYearId)
        {
            Task.Run(async () => await GetHolidayDataAsync(Setting.apiURI + "client/GetSchoolHoliday?securityKey=" + securityKey + "&schoolAcademicYearId=" + schoolAcademicYearId.ToString())).Wait();

            return lstHoliday;
        }

        /// <summary>
        /// Sends both classId and sectionId. The reply rows are returned as a list, which is empty
        /// when the reply is "[]" or the request fails.
        /// </summary>
        public List<Student> GetClassSectionStudent(string securityKey, long classId, long sectionId)
        {
            Task.Run(async () => await GetStudentDataAsync(Setting.apiURI + "client/GetClassSectionStudent?securityKey=" + securityKey + "&classId=" + classId.ToString() + "&sectionId=" + sectionId.ToString())).Wait();

            return lstStudent;
        }

        /// <summary>
        /// Returns the teacher's subject and section rows for the given staff and language ids from
        /// GetTeacherSubjectDataAsync.
        /// </summary>
        public List<TeacherSubjectSection> GetTeachingSubjectByTeacherId(string securityKey, long staffId, long languageId)
        {
            Task.Run(async () => await GetTeacherSubjectDataAsync(Setting.apiURI + "client/GetTeachingSubjectByTeacherId?securityKey=" + securityKey + "&staffId=" + staffId.ToString() + "&languageId=" + languageId.ToString())).Wait();

            return lstTeacherSubject;
        }
        
        /// <summary>
        /// tranDate is placed in the query exactly as the caller passes it, so its format must be
        /// one the endpoint accepts. Only the first row of the reply is returned.
        /// </summary>
        public SchoolDivision GetAttendanceInfo(string securityKey, string tranDate, long sectionId)
        {
            
            Task.Run(async () => await GetClassSectionDataAsync(Setting.apiURI + "client/GetAttendanceInfo?securityKey=" + securityKey + "&tranDate=" + tranDate + "&sectionId=" + sectionId.ToString())).Wait();

            // An empty or failed reply leaves lstClassSection empty, which gives null here. A
            // reply with two rows returns only the first.
            if (lstClassSection.Count > 0)
            {
                return lstClassSection[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns every SchoolDivision row for the school and staff ids, using the same field as
        /// GetAttendanceInfo.
        /// </summary>
        public List<SchoolDivision> GetMyClassStudent(string securityKey, long schoolId, long staffId)
        {
            Task.Run(async () => await GetClassSectionDataAsync(Setting.apiURI + "client/GetMyClassStudent?securityKey=" + securityKey + "&schoolId=" + schoolId.ToString() + "&staffId=" + staffId.ToString())).Wait();

            return lstClassSection;
        }

        /// <summary>
        /// The pincode string goes into the query as given. All matching School rows are returned,
        /// which may be an empty list.
        /// </summary>
        public List<School> GetSchoolByPincode(string securityKey, string pincode)
        {
            Task.Run(async () => await GetClientDataAsync(Setting.apiURI + "client/GetSchoolByPincode?securityKey=" + securityKey + "&pincode=" + pincode)).Wait();

            return lstClient;
        }

        /// <summary>
        /// Returns element 0 of the School rows, or null. For example, a reply of "[]" leaves
        /// lstClient empty, so the method returns null. A reply with one object returns that
        /// School.
        /// </summary>
        public School GetSchoolMaster(string securityKey, long schoolId, long languageId)
        {
            Task.Run(async () => await GetClientDataAsync(Setting.apiURI + "client/GetSchoolMaster?securityKey=" + securityKey + "&schoolId=" + schoolId.ToString() + "&languageId=" + languageId.ToString())).Wait();

            if (lstClient.Count > 0)
            {
                return lstClient[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sends no school id, only the security key and the language id, and keeps the first
        /// School row or returns null.
        /// </summary>
        public School GetMaster(string securityKey, long languageId)
        {
            Task.Run(async () => await GetClientDataAsync(Setting.apiURI + "client/GetMaster?securityKey=" + securityKey + "&languageId=" + languageId.ToString())).Wait();

            if (lstClient.Count > 0)
            {
                return lstClient[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the query name dataLanguageId, where the other language-aware calls use languageId,
        /// and returns the first row or null.
        /// </summary>
        public School GetSchoolInfo(string securityKey,long schoolId,long dataLanguageId)
        {
            Task.Run(async () => await GetClientDataAsync(Setting.apiURI + "client/GetSchoolInfo?securityKey=" + securityKey + "&schoolId=" + schoolId.ToString()+ "&dataLanguageId=" + dataLanguageId.ToString())).Wait();

            if (lstClient.Count > 0)
            {
                return lstClient[0];
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Returns the success value that PutClassSectionDataAsync set during this call. Wait makes
        /// sure that value is written before it is read.
        /// </summary>
        public bool UpdateClassTeacher(SchoolDivision classTeacher)
        {
            Task.Run(async () => await PutClassSectionDataAsync(Setting.apiURI + "client/UpdateClassTeacher", classTeacher)).Wait();

            return success;
        }

        /// <summary>
        /// Sends the Attendance object by PUT and returns true only when the reply body parses as
        /// true.
        /// </summary>
        public bool UpdateLatemark(Attendance attendance)
        {
            Task.Run(async () => await PutAttendanceDataAsync(Setting.apiURI + "client/UpdateLatemark", attendance)).Wait();

            return success;

        }

        /// <summary>
        /// Sends the LeaveRequest by PUT to UpdateLeaveRequestStatus. A false return covers both a
        /// refused update and a failed request.
        /// </summary>
        public bool UpdateLeaveRequestStatus(LeaveRequest leaveRequest)
        {
            Task.Run(async () => await PutLeaveRequestDataAsync(Setting.apiURI + "client/UpdateLeaveRequestStatus", leaveRequest)).Wait();

            return success;
        }

        /// <summary>
        /// Looks up a single School by client code and returns the first row, or null when nothing
        /// matches or the call fails.
        /// </summary>
        public School GetClientInfoByCode(string securityKey, string clientCode)
        {
            Task.Run(async () => await GetClientDataAsync(Setting.apiURI + "client/GetClientInfoByCode?securityKey=" + securityKey + "&clientCode=" + clientCode)).Wait();

            if (lstClient.Count > 0)
            {
                return lstClient[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the value under the same query name, clientCode, as GetClientInfoByCode. Only the
        /// endpoint path differs.
        /// </summary>
        public School GetClientInfoBySerialKey(string securityKey, string clientCode)
        {
            Task.Run(async () => await GetClientDataAsync(Setting.apiURI + "client/GetClientInfoBySerialKey?securityKey=" + securityKey + "&clientCode=" + clientCode)).Wait();

            if (lstClient.Count > 0)
            {
                return lstClient[0];
            }
            else
            {
                return null;
            }
        }
       
        /// <summary>
        /// Despite the path, the reply is read as SchoolClass rows into lstClass, the field shared
        /// with the standard and division lookups.
        /// </summary>
        public List<SchoolClass> GetSubject(string securityKey)
        {
            Task.Run(async () => await GetSchoolClassDataAsync(Setting.apiURI + "client/GetSubject?securityKey=" + securityKey)).Wait();

            return lstClass;
        }      


        /// <summary>
        /// The whole list goes as one JSON array in a single POST, so one true or false from the
        /// server covers the entire batch.
        /// </summary>
        public bool SaveAttendance(List<Attendance> lstAttendance)
        {
            Task.Run(async () => await PostAttendanceDataAsync(Setting.apiURI + "client/SaveAttendance", lstAttendance)).Wait();

            return success;
        }
        /// <summary>
        /// Sends all TeacherSubjectSection rows as one JSON array in one POST, with a single
        /// success result for the batch.
        /// </summary>
        public bool SaveSubjectTeacher(List<TeacherSubjectSection> lstSubjectTeacher)
        {
            Task.Run(async () => await PostTeacherSubjectDataAsync(Setting.apiURI + "client/SaveSubjectTeacher", lstSubjectTeacher)).Wait();

            return success;
        }

        /// <summary>
        /// Creates a leave request by POST and returns the reply's true or false, or false on
        /// error.
        /// </summary>
        public bool SaveLeaveRequest(LeaveRequest leaveRequest)
        {
            Task.Run(async () => await PostLeaveRequestDataAsync(Setting.apiURI + "client/SaveLeaveRequest", leaveRequest)).Wait();

            return success;
        }

        /// <summary>
        /// Sends a new SchoolTimetable by POST. UpdateTimetable sends the same type by PUT to a
        /// different path.
        /// </summary>
        public bool SaveTimetable(SchoolTimetable schoolTimetable)
        {
            Task.Run(async () => await PostSchoolTimetableDataAsync(Setting.apiURI + "client/SaveTimetable", schoolTimetable)).Wait();

            return success;
        }

        /// <summary>
        /// Sends the SchoolTimetable by PUT through PutSchoolTimetableDataAsync and returns the
        /// resulting success.
        /// </summary>
        public bool UpdateTimetable(SchoolTimetable schoolTimetable)
        {
            Task.Run(async () => await PutSchoolTimetableDataAsync(Setting.apiURI + "client/UpdateTimetable", schoolTimetable)).Wait();

            return success;
        }

        /// <summary>
        /// Sends the SchoolHoliday by POST and returns the success value set by
        /// PostSchoolHolidayDataAsync.
        /// </summary>
        public bool SaveSchoolHoliday(SchoolHoliday schoolHoliday)
        {
            Task.Run(async () => await PostSchoolHolidayDataAsync(Setting.apiURI + "client/SaveSchoolHoliday", schoolHoliday)).Wait();

            return success;
        }

        /// <summary>
        /// Builds a query from five values, each converted to its decimal string, and reads the
        /// reply as SchoolClass rows.
        /// </summary>
        public List<SchoolClass> GetTeacherSubjectMapping(string securityKey,long admissionId, long subjectId, long languageId, long schoolId)
        {
            Task.Run(async () => await GetSchoolClassDataAsync(Setting.apiURI + "client/GetTeacherSubjectMapping?securityKey=" + securityKey + "&admissionId=" + admissionId.ToString() + "&subjectId=" + subjectId.ToString() + "&languageId=" + languageId.ToString() + "&schoolId=" + schoolId.ToString())).Wait();

            return lstClass;
        }

        /// <summary>
        /// Sends only the security key and returns the SchoolClass rows the server gives for it.
        /// </summary>
        public List<SchoolClass> GetAllStandard(string securityKey)
        {
            Task.Run(async () => await GetSchoolClassDataAsync(Setting.apiURI + "client/GetAllStandard?securityKey=" + securityKey)).Wait();

            return lstClass;
        }
        /// <summary>
        /// Filters the standards by clientId, which is sent as its decimal string.
        /// </summary>
        public List<SchoolClass> GetStandardByClient(string securityKey,long clientId)
        {
            Task.Run(async () => await GetSchoolClassDataAsync(Setting.apiURI + "client/GetStandardByClient?securityKey=" + securityKey + "&clientId=" + clientId.ToString())).Wait();

            return lstClass;
        }

        /// <summary>
        /// Sends only the security key, so the teacher whose standards are returned is chosen by
        /// the server from that key.
        /// </summary>
        public List<SchoolClass> GetStandardByTeacher(string securityKey)
        {
            Task.Run(async () => await GetSchoolClassDataAsync(Setting.apiURI + "client/GetStandardByTeacher?securityKey=" + securityKey)).Wait();

            return lstClass;
        }


        /// <summary>
        /// Returns the divisions for one standard and client, reusing the SchoolClass type and the
        /// lstClass field.
        /// </summary>
        public List<SchoolClass> GetDivisionByStandard(string securityKey,long standardId, long clientId)
        {
            Task.Run(async () => await GetSchoolClassDataAsync(Setting.apiURI + "client/GetDivisionByStandard?securityKey=" + securityKey + "&standardId=" + standardId.ToString() + "&clientId=" + clientId.ToString())).Wait();

            return lstClass;
        }


        #endregion Get

        #endregion Business Methods


        #region Helper Methods

        #region Put (Update)
        /// <summary>
        /// PUT helper. The reply body must read "true" or "false", ignoring case and surrounding
        /// whitespace, for Convert.ToBoolean. Any other body, including an error page, throws, is
        /// logged and sets success to false.
        /// </summary>
        async Task PutAttendanceDataAsync(string uri, Attendance attendance)
        {
            try
            {
                // Creates a fresh HttpClient for each request and disposes it when the using block
                // ends.
                using (HttpClient httpClient = new HttpClient())
                {
                    StringContent content = new StringContent(
                    JsonSerializer.Serialize(attendance), Encoding.UTF8, "application/json");

                    // The HTTP status code is not checked; the body is read and parsed whatever
                    // the status. A 500 reply whose body is "false" sets success to false, just as
                    // a refusal does.
                    string result = await (await httpClient.PutAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the inner exception when there is one, otherwise the exception itself, and
                // sets success to false.
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                success = false;
            }
        }

        /// <summary>
        /// Follows the same flow as PutAttendanceDataAsync for a LeaveRequest. It is called by
        /// UpdateLeaveRequestStatus.
        /// </summary>
        async Task PutLeaveRequestDataAsync(string uri, LeaveRequest leaveRequest)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    StringContent content = new StringContent(
                    JsonSerializer.Serialize(leaveRequest), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PutAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }

        /// <summary>
        /// Follows the same PUT flow for a SchoolDivision. It is called by UpdateClassTeacher.
        /// </summary>
        async Task PutClassSectionDataAsync(string uri, SchoolDivision schoolClassSection)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    StringContent content = new StringContent(
                    JsonSerializer.Serialize(schoolClassSection), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PutAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
        #endregion

        #region Get Methods
        /// <summary>
        /// Resets lstClient before the request, so a failed or empty reply leaves an empty list
        /// instead of the previous call's rows. Errors are logged and not rethrown.
        /// </summary>
        async Task GetClientDataAsync(string uri)
        {
            lstClient = new List<School>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();

                    // Only the exact body "[]" takes this branch. A body such as "[ ]" goes to the
                    // deserializer, which also yields an empty list but leaves NoRecordFound
                    // unchanged.
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        // JsonSerializer with default options matches property names
                        // case-sensitively. JSON names that differ in case from School's
                        // properties are left at their defaults unless the model maps them.
                        lstClient = JsonSerializer.Deserialize<List<School>>(result);
                    }
                }
                catch (Exception ex)
                {
                    // Because lstClient was reset first, a failure here returns an empty list. The
                    // caller cannot tell an error from a reply with no rows.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        
        /// <summary>
        /// Uses the same reset, "[]" check, deserialize and log pattern as GetClientDataAsync, for
        /// SchoolClass rows in lstClass.
        /// </summary>
        async Task GetSchoolClassDataAsync(string uri)
        {
            lstClass = new List<SchoolClass>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();

                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                       lstClass = JsonSerializer.Deserialize<List<SchoolClass>>(result);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());              
                }
            }
        }

        
        /// <summary>
        /// Uses the same pattern for Subject rows in lstSchoolSubject. Its only caller is
        /// GetSubjectBySectionId.
        /// </summary>
        async Task GetSchoolSubjectDataAsync(string uri)
        {
            lstSchoolSubject = new List<Subject>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();

                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstSchoolSubject = JsonSerializer.Deserialize<List<Subject>>(result);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());                    
                }
            }
        }

        /// <summary>
        /// Uses the same pattern for SchoolTimetable rows. It serves both the section and staff
        /// timetable lookups.
        /// </summary>
        async Task GetTimetableDataAsync(string uri)
        {
            lstTimetable = new List<SchoolTimetable>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();

                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstTimetable = JsonSerializer.Deserialize<List<SchoolTimetable>>(result);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());                    
                }
            }
        }

        /// <summary>
        /// Uses the same pattern for LeaveRequest rows in lstLeaveRequest.
        /// </summary>
        async Task GetLeaveRequestDataAsync(string uri)
        {
            lstLeaveRequest = new List<LeaveRequest>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();

                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstLeaveRequest = JsonSerializer.Deserialize<List<LeaveRequest>>(result);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());                   
                }
            }
        }

        /// <summary>
        /// Uses the same pattern for SchoolHoliday rows in lstHoliday.
        /// </summary>
        async Task GetHolidayDataAsync(string uri)
        {
            lstHoliday = new List<SchoolHoliday>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {   
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                   
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstHoliday = JsonSerializer.Deserialize<List<SchoolHoliday>>(result);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());                    
                }
            }
        }

        /// <summary>
        /// Uses the same pattern for Student rows in lstStudent.
        /// </summary>
        async Task GetStudentDataAsync(string uri)
        {
            lstStudent = new List<Student>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {   
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstStudent = JsonSerializer.Deserialize<List<Student>>(result);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());                    
                }
            }
        }

        /// <summary>
        /// Uses the same pattern for TeacherSubjectSection rows in lstTeacherSubject.
        /// </summary>
        async Task GetTeacherSubjectDataAsync(string uri)
        {
            lstTeacherSubject = new List<TeacherSubjectSection>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstTeacherSubject = JsonSerializer.Deserialize<List<TeacherSubjectSection>>(result);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());                    
                }
            }
        }

        /// <summary>
        /// Uses the same pattern for SchoolDivision rows in lstClassSection, feeding both
        /// GetAttendanceInfo and GetMyClassStudent.
        /// </summary>
        async Task GetClassSectionDataAsync(string uri)
        {
            lstClassSection = new List<SchoolDivision>();
            string result = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {   
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstClassSection = JsonSerializer.Deserialize<List<SchoolDivision>>(result);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());                    
                }
            }
        }
        #endregion

        #region Post(Create)
        /// <summary>
        /// Here the HttpClient is created outside the try block, unlike in the PUT helpers above.
        /// Serialization, request and parse errors are all caught inside it.
        /// </summary>
        async Task PostLeaveRequestDataAsync(string uri, LeaveRequest leaveRequest)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(
                        JsonSerializer.Serialize(leaveRequest), Encoding.UTF8, "application/json");

                    // The reply body is parsed by Convert.ToBoolean under the same rules as the
                    // PUT helpers. For example, a body of "True" sets success to true.
                    string result = await (await httpClient.PostAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Sends a new SchoolTimetable by POST and sets success from the reply, or to false on any
        /// caught error.
        /// </summary>
        async Task PostSchoolTimetableDataAsync(string uri, SchoolTimetable schoolTimetable)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(
                        JsonSerializer.Serialize(schoolTimetable), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PostAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Sends the SchoolTimetable with PutAsync, where PostSchoolTimetableDataAsync uses
        /// PostAsync; the reply handling is the same.
        /// </summary>
        async Task PutSchoolTimetableDataAsync(string uri, SchoolTimetable schoolTimetable)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(
                        JsonSerializer.Serialize(schoolTimetable), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PutAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Sends a SchoolHoliday by POST and sets success from the reply, or to false on error.
        /// </summary>
        async Task PostSchoolHolidayDataAsync(string uri, SchoolHoliday schoolHoliday)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(
                        JsonSerializer.Serialize(schoolHoliday), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PostAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        /// <summary>
        /// Serializes the whole attendance list into one JSON array body. In the catch block it
        /// logs first and then sets success to false.
        /// </summary>
        async Task PostAttendanceDataAsync(string uri, List<Attendance> lstAttendance)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(
                        JsonSerializer.Serialize(lstAttendance), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PostAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    success = false;
                }
            }
        }

        /// <summary>
        /// Serializes the TeacherSubjectSection list as one JSON array. A single true or false
        /// reply decides success for every row.
        /// </summary>
        async Task PostTeacherSubjectDataAsync(string uri, List<TeacherSubjectSection> lstTeacherSubjects)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(
                        JsonSerializer.Serialize(lstTeacherSubjects), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PostAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Serializes a School and sends it by POST, setting success from the reply body, or to
        /// false on error.
        /// </summary>
        async Task PostClientDataAsync(string uri, School client)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(
                        JsonSerializer.Serialize(client), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PostAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        #endregion

        #region Put (Update)
        /// <summary>
        /// Sends the serialized School to uri and sets success from the reply, following the same
        /// parse and error rules as the other save helpers.
        /// </summary>
        async Task PutClientDataAsync(string uri, School client)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(
                        JsonSerializer.Serialize(client), Encoding.UTF8, "application/json");

                    string result = await (await httpClient.PostAsync(uri, content)).Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        #endregion


        #endregion Helper Methods

    }
}

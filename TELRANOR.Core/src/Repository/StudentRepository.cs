namespace TELRANOR.Core.Repository
{
    using TELRANOR.Core.Helper;
    using TELRANOR.Core.Model;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;
    using System.Text.Json;
    using System.Threading.Tasks;

    #region StudentRepository

    /// <summary>
    /// Class for StudentRepository
    /// </summary>
    public class StudentRepository
    {
        #region Declaration

        /// <summary>
        /// Every call writes its result into one of these shared fields and then reads it back.
        /// Calls that overlap on one instance can therefore see each other's results, so use each
        /// instance from one caller at a time.
        /// </summary>
        private List<VehicleInfo> lstVehicle = new List<VehicleInfo>();

        private List<Student> lstStudent = new List<Student>();

        private List<Notice> lstNotice = new List<Notice>();

        private List<Attendance> lstAttendance = new List<Attendance>();

        private List<Homework> lstHomework = new List<Homework>();

        private List<SchoolExam> lstSchoolExam = new List<SchoolExam>();

        private List<Assignment> lstAssignment = new List<Assignment>();

        private List<HomeworkCompletionLog> lstHomeworkCompletionLog = new List<HomeworkCompletionLog>();

        /// <summary>
        /// Starts as true and is set by each Put or Post helper from the body it gets, or to
        /// false when the call fails.
        /// </summary>
        private bool success = true;

        /// <summary>
        /// Set to true only when a Get helper receives exactly "[]". Nothing shown resets it to
        /// false, so once set it stays set for the life of the instance.
        /// </summary>
        private bool NoRecordFound;

        private Setting setting = new Setting();

        #endregion

        #region GET

        /// <summary>
        /// Function to get candidate Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="studentId"></param>
        public Student GetStudentInfo(string securityKey, long studentId)
        {
            // Task.Run moves the request onto the thread pool, and Wait blocks the caller until it
            // finishes. The awaits inside therefore never need to resume on the caller's context.
            // The result comes back through lstStudent rather than as a return value.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetStudentInfo?securityKey=" + securityKey + "&studentId=" + studentId.ToString())).Wait();
            // An empty list means no match, a body of "[]", or a failed request that was logged.
            // All three cases return null here.
            if (lstStudent.Count > 0)
            {
                // Only the first record is used, even if the server sends several.
                return lstStudent[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Function to get class section students from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="sectionId"></param>
        public List<Student> GetClassSectionStudent(string securityKey, long sectionId)
        {
            // The list returned here is the object held in lstStudent at this moment. The next
            // Student query replaces the field with a new list, so a list a caller already holds
            // is not changed afterwards.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "client/GetClassSectionStudent?securityKey=" + securityKey + "&sectionId=" + sectionId.ToString())).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get students pending approval from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="schoolId"></param>
        /// <param name="languageId"></param>
        public List<Student> GetPendingApprovalStudent(string securityKey, long schoolId, long languageId)
        {
            // The ids are long values, so ToString yields plain digits. The securityKey is
            // appended unescaped, so it must already be in a form that is valid inside a query
            // string.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetPendingApprovalStudent?securityKey=" + securityKey + "&schoolId=" + schoolId.ToString() + "&languageId=" + languageId.ToString())).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get homework status Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="homeworkId"></param>
        /// <param name="sectionId"></param>
        public List<HomeworkCompletionLog> GetStudentHomeworkStatus(string securityKey, long homeworkId, long sectionId)
        {
            // Fills lstHomeworkCompletionLog, not lstStudent, so this call does not touch any
            // earlier Student results.
            Task.Run(() =>
                GetHomeworkCompletionLogDataAsync(Setting.apiURI + "Candidate/GetStudentHomeworkStatus?securityKey=" + securityKey + "&homeworkId=" + homeworkId.ToString() + "&sectionId=" + sectionId.ToString())).Wait();
            return lstHomeworkCompletionLog;
        }

        /// <summary>
        /// Function to get Marks Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="candidateId"></param>
        public List<SchoolExam> GetMarksByStudent(string securityKey, long candidateId)
        {
            // Returns an empty list when the candidate has no marks or when the request fails. The
            // two cases look the same to the caller.
            Task.Run(() =>
                GetSchoolExamDataAsync(Setting.apiURI + "Candidate/GetMarksByStudent?securityKey=" + securityKey + "&candidateId=" + candidateId.ToString())).Wait();
            return lstSchoolExam;
        }

        /// <summary>
        /// Function to get Assignment Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="subjectId"></param>
        /// <param name="sectionId"></param>
        /// <param name="languageId"></param>
        public List<Assignment> GetAssignmentBySubject(string securityKey, long subjectId, long sectionId, long languageId)
        {
            // Query parameters go in the order subjectId, sectionId, languageId. This differs from
            // GetHomeworkBySubject, which uses sectionId, subjectId, languageId.
            Task.Run(() =>
                GetAssignmentDataAsync(Setting.apiURI + "Candidate/GetAssignmentBySubject?securityKey=" + securityKey + "&subjectId=" + subjectId.ToString() + "&sectionId=" + sectionId.ToString() + "&languageId=" + languageId.ToString())).Wait();
            return lstAssignment;
        }

        /// <summary>
        /// Function to get homework Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="sectionId"></param>
        /// <param name="subjectId"></param>
        /// <param name="languageId"></param>
        public List<Homework> GetHomeworkBySubject(string securityKey, long sectionId, long subjectId, long languageId)
        {
            // Shares lstHomework with GetHomeworkByDate. Whichever of the two ran last decides
            // what this field holds.
            Task.Run(() =>
                GetHomeworkDataAsync(Setting.apiURI + "Candidate/GetHomeworkBySubject?securityKey=" + securityKey + "&sectionId=" + sectionId.ToString() + "&subjectId=" + subjectId.ToString() + "&languageId=" + languageId.ToString())).Wait();
            return lstHomework;
        }

        /// <summary>
        /// Function to get homework Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="homeworkDate"></param>
        /// <param name="languageId"></param>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public List<Homework> GetHomeworkByDate(string securityKey, string homeworkDate, long languageId, long sectionId)
        {
            // homeworkDate is inserted as given, with no formatting or escaping. The caller must
            // pass it in the text form the service expects and in characters that are valid in a
            // URL.
            Task.Run(() =>
                GetHomeworkDataAsync(Setting.apiURI + "Candidate/GetHomeworkByDate?securityKey=" + securityKey + "&homeworkDate=" + homeworkDate + "&languageId=" + languageId.ToString() + "&sectionId=" + sectionId.ToString())).Wait();
            return lstHomework;
        }

        /// <summary>
        /// Function to get attendance Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="attendanceDate"></param>
        public List<Attendance> GetDivisionAttendnceByDate(string securityKey, string attendanceDate)
        {
            // attendanceDate is sent unescaped, in whatever text form the caller supplies. The
            // endpoint name is spelled "Attendnce" and must match the server route exactly.
            Task.Run(() =>
                GetAttendanceDataAsync(Setting.apiURI + "Candidate/GetDivisionAttendnceByDate?securityKey=" + securityKey + "&attendanceDate=" + attendanceDate)).Wait();
            return lstAttendance;
        }

        /// <summary>
        /// Function to get attendance Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        public List<Attendance> GetAttendnceByCandidate(string securityKey, string startDate, string endDate)
        {
            // startDate and endDate are both passed through as raw text. No check is made that
            // startDate comes before endDate.
            Task.Run(() =>
                GetAttendanceDataAsync(Setting.apiURI + "Candidate/GetAttendnceByCandidate?securityKey=" + securityKey + "&startDate=" + startDate + "&endDate=" + endDate)).Wait();
            return lstAttendance;
        }

        /// <summary>
        /// Function to get notice Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="sectionId"></param>
        /// <param name="languageId"></param>
        /// <param name="classId"></param>
        /// <param name="schoolId"></param>
        public List<Notice> GetNoticeByStudent(string securityKey, long sectionId, long languageId, long classId, long schoolId)
        {
            // Sends five query parameters in a fixed order and fills the shared lstNotice.
            // GetNoticeByTeacher and GetStaffNotice replace the same field.
            Task.Run(() =>
                GetNoticeDataAsync(Setting.apiURI + "Candidate/GetNoticeByStudent?securityKey=" + securityKey + "&sectionId=" + sectionId.ToString() + "&languageId=" + languageId.ToString() + "&classId=" + classId.ToString() + "&schoolId=" + schoolId.ToString())).Wait();
            return lstNotice;
        }

        /// <summary>
        /// Function to get notice Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="languageId"></param>
        /// <param name="sectionId"></param>
        public List<Notice> GetNoticeByTeacher(string securityKey, long languageId, long sectionId)
        {
            // Replaces lstNotice, so any list previously returned by another notice query stays as
            // it was, but the field no longer points to it.
            Task.Run(() =>
                GetNoticeDataAsync(Setting.apiURI + "Candidate/GetNoticeByTeacher?securityKey=" + securityKey + "&languageId=" + languageId.ToString() + "&sectionId=" + sectionId.ToString())).Wait();
            return lstNotice;
        }

        /// <summary>
        /// Function to get notice Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="languageId"></param>
        /// <param name="schoolId"></param>
        public List<Notice> GetStaffNotice(string securityKey, long languageId, long schoolId)
        {
            // Returns an empty list both when there are no staff notices and when the request
            // fails.
            Task.Run(() =>
                GetNoticeDataAsync(Setting.apiURI + "Candidate/GetStaffNotice?securityKey=" + securityKey + "&languageId=" + languageId.ToString() + "&schoolId=" + schoolId.ToString())).Wait();
            return lstNotice;
        }

        /// <summary>
        /// Fetches the candidates for one standard, division, exam and subject into the shared
        /// Student list. Returns an empty list when there are none or when the request fails.
        /// </summary>
        public List<Student> GetCandidateByExamSubject(string securityKey, long standardId, long divisionId, long examId, long subjectId)
        {
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetCandidateByExamSubject?securityKey=" + securityKey + "&standardId=" + standardId.ToString() + "&divisionId=" + divisionId.ToString() + "&examId=" + examId.ToString() + "&subjectId=" + subjectId.ToString())).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get Student Vehicle Mapping. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public List<Student> GetAssignStudentToVehicleByStandardDivision(string securityKey, long standardId, long divisionId)
        {
            // The mapping rows are read into Student objects. Only the properties that Student
            // declares are kept from the response.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetAssignStudentToVehicleByStandardDivision?securityKey=" + securityKey + "&standardId=" + standardId.ToString() + "&divisionId=" + divisionId.ToString())).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get Candidate Info. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="clientId"></param>
        /// <param name="teacherId"></param>
        public Student GetClassTeacherById(string securityKey, long clientId, long teacherId)
        {
            // Reads the class teacher record into a Student object. Returns null when the response
            // holds no record or the request fails.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetClassTeacherById?securityKey=" + securityKey + "&clientId=" + clientId.ToString() + "&teacherId=" + teacherId.ToString())).Wait();
            if (lstStudent.Count > 0)
            {
                return lstStudent[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Function to get Unassign Student To Vehicle By Standard. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="standardId"></param>
        /// <param name="divisionId"></param>
        public List<Student> GetUnassignStudentToVehicleByStandard(string securityKey, long standardId, long divisionId)
        {
            // Returns the students in a standard and division as read by the server's
            // unassigned-students route. The rows are read into Student objects.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetUnassignStudentToVehicleByStandard?securityKey=" + securityKey + "&standardId=" + standardId.ToString() + "&divisionId=" + divisionId.ToString())).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get Exam By Client from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public List<Student> GetExamByClient(string securityKey)
        {
            // Exam rows are read as Student objects, so any field missing from Student is dropped
            // by the deserializer.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetExamByClient?securityKey=" + securityKey)).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get Teaching Subject By Teacher from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public List<Student> GetTeachingSubjectByTeacher(string securityKey)
        {
            // Subject rows are read as Student objects through the same shared list as every other
            // Student query.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetTeachingSubjectByTeacher?securityKey=" + securityKey)).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get Client Menu By Candidate from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public Student GetClientMenuByCandidate(string securityKey)
        {
            // Only the first record is returned. This method has no else branch, unlike
            // GetStudentInfo, but the result is the same.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetClientMenuByCandidate?securityKey=" + securityKey)).Wait();
            if (lstStudent.Count > 0)
            {
                return lstStudent[0];
            }
            return null;
        }

        /// <summary>
        /// Function to get Unassign Student To Vehicle By Vehicle. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public List<Student> GetUnassignStudentToVehicle(string securityKey)
        {
            // Replaces lstStudent, so results from any earlier Student query on this instance are
            // no longer held in the field.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetUnassignStudentToVehicle?securityKey=" + securityKey)).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get Candidate Vehicle Location. from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public Student GetCandidateVehicleLocation(string securityKey)
        {
            // Location data is read as a Student object. Returns null when the body is "[]" or the
            // request fails.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetCandidateVehicleLocation?securityKey=" + securityKey)).Wait();
            if (lstStudent.Count > 0)
            {
                return lstStudent[0];
            }
            return null;
        }

        /// <summary>
        /// Function to get Student By Vehicle from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public List<Student> GetStudentByVehicle(string securityKey)
        {
            // Takes only the security key, so the server selects the vehicle.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetStudentByVehicle?securityKey=" + securityKey)).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get Candidates By Class Teacher from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public List<Student> GetCandidateByClassTeacher(string securityKey)
        {
            // Takes only the security key, so the server decides which class teacher's candidates
            // are returned.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetCandidateByClassTeacher?securityKey=" + securityKey)).Wait();
            return lstStudent;
        }

        /// <summary>
        /// Function to get Assign Student To Vehicle By User from remote server synchronously
        /// </summary>
        /// <param name="securityKey"></param>
        public List<Student> GetAssignStudentToVehicleByUser(string securityKey)
        {
            // Takes only the security key, so the server decides which user the assignments belong
            // to.
            Task.Run(() =>
                GetDataAsync(Setting.apiURI + "Candidate/GetAssignStudentToVehicleByUser?securityKey=" + securityKey)).Wait();
            return lstStudent;
        }

        #endregion

        #region UPDATE

        /// <summary>
        /// Function to update Candidate Master. to remote server synchronously
        /// </summary>
        /// <param name="student"></param>
        public bool UpdateStudentMaster(Student student)
        {
            // The result is true only if the server body parses as "true". A request that throws
            // sets success to false.
            Task.Run(() =>
                PutCandidateDataAsync(Setting.apiURI + "Candidate/UpdateStudentMaster", student)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update user info. to remote server synchronously
        /// </summary>
        /// <param name="student"></param>
        public bool UpdateUserInfo(Student student)
        {
            // Uses the same PUT helper and shared success flag as the other Student updates.
            Task.Run(() =>
                PutCandidateDataAsync(Setting.apiURI + "Candidate/UpdateUserInfo", student)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update profile. to remote server synchronously
        /// </summary>
        /// <param name="student"></param>
        public bool UpdateProfile(Student student)
        {
            // Sends the whole Student object as JSON. Properties left at their defaults are sent
            // with those default values.
            Task.Run(() =>
                PutCandidateDataAsync(Setting.apiURI + "Candidate/UpdateProfile", student)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update student info. to remote server synchronously
        /// </summary>
        /// <param name="student"></param>
        public bool UpdateStudentInfo(Student student)
        {
            // The result is true only when the server returned a body that Convert.ToBoolean
            // parsed as true.
            Task.Run(() =>
                PutCandidateDataAsync(Setting.apiURI + "Candidate/UpdateStudentInfo", student)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update Candidate status. to remote server synchronously
        /// </summary>
        /// <param name="student"></param>
        public bool ChangeStudentStatus(Student student)
        {
            // The status change is carried inside the Student object, not as a separate parameter.
            Task.Run(() =>
                PutCandidateDataAsync(Setting.apiURI + "Candidate/ChangeStudentStatus", student)).Wait();
            return success;
        }

        /// <summary>
        /// Deletion is sent as an HTTP PUT with the full Student body, not as an HTTP DELETE. The
        /// server route decides what is removed.
        /// </summary>
        public bool DeleteStudent(Student student)
        {
            // Same PUT helper as the updates, so the result follows the same true-or-false body
            // rule.
            Task.Run(() =>
                PutCandidateDataAsync(Setting.apiURI + "Candidate/DeleteStudent", student)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update homework. to remote server synchronously
        /// </summary>
        /// <param name="homework"></param>
        public bool UpdateHomework(Homework homework)
        {
            // Uses PutHomeworkDataAsync. The POST counterpart, PostHomeworkDataAsync, is used by
            // SaveHomework.
            Task.Run(() =>
                PutHomeworkDataAsync(Setting.apiURI + "Candidate/UpdateHomework", homework)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update Notice. to remote server synchronously
        /// </summary>
        /// <param name="notice"></param>
        public bool UpdateNotice(Notice notice)
        {
            // The result is true only when the server replies with text that parses as true.
            Task.Run(() =>
                PutNoticeDataAsync(Setting.apiURI + "Candidate/UpdateNotice", notice)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update Vehicle Location. to remote server synchronously
        /// </summary>
        /// <param name="vehicleLocation"></param>
        public bool UpdateVehicleLocation(Student vehicleLocation)
        {
            // The vehicle location is sent as a Student object, so the location fields must live
            // on Student.
            Task.Run(() =>
                PutVehicleLocationDataAsync(Setting.apiURI + "Candidate/UpdateVehicleLocation", vehicleLocation)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update homework completion Status. to remote server synchronously
        /// </summary>
        /// <param name="homeworkCompletionLog"></param>
        public bool UpdateHomeworkCompletionRemark(HomeworkCompletionLog homeworkCompletionLog)
        {
            // Updates the remark through PUT. SaveHomeworkCompletionStatus uses POST on a
            // different route.
            Task.Run(() =>
                PutHomeworkRemarkDataAsync(Setting.apiURI + "Candidate/UpdateHomeworkCompletionRemark", homeworkCompletionLog)).Wait();
            return success;
        }

        /// <summary>
        /// Function to update vehicle info. to remote server synchronously
        /// </summary>
        /// <param name="vehicle"></param>
        public bool UpdateVehicleInfo(VehicleInfo vehicle)
        {
            // The result follows the same true-or-false body rule as the other updates.
            Task.Run(() =>
                PutVehicleDataAsync(Setting.apiURI + "Candidate/UpdateVehicleInfo", vehicle)).Wait();
            return success;
        }

        #endregion

        #region SAVE

        /// <summary>
        /// Function to save Candidate Master. to remote server synchronously
        /// </summary>
        /// <param name="student"></param>
        public bool SaveStudentMaster(Student student)
        {
            // The result follows the same rule as the updates: true only when the body parses as
            // "true", and false if the call throws.
            Task.Run(() =>
                PostStudentDataAsync(Setting.apiURI + "Candidate/SaveStudentMaster", student)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save student. to remote server synchronously
        /// </summary>
        /// <param name="student"></param>
        public bool SaveStudent(Student student)
        {
            // Uses the same POST helper as SaveStudentMaster, SaveStudentVehicleMapping and
            // SaveClassTeacher. Only the route differs.
            Task.Run(() =>
                PostStudentDataAsync(Setting.apiURI + "Candidate/SaveStudent", student)).Wait();
            return success;
        }

        /// <summary>
        /// Function to upload Attendance to remote server synchronously
        /// </summary>
        /// <param name="lstAttendance"></param>
        public bool SaveAttendance(List<Attendance> lstAttendance)
        {
            // The parameter hides the lstAttendance field. The list the caller passes is the one
            // that is sent, and the field is left untouched. An empty list is still posted, as
            // "[]".
            Task.Run(() =>
                PostAttendanceDataAsync(Setting.apiURI + "Candidate/SaveAttendance", lstAttendance)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save homework to remote server synchronously
        /// </summary>
        /// <param name="homework"></param>
        public bool SaveHomework(Homework homework)
        {
            // Posts one Homework serialized as JSON.
            Task.Run(() =>
                PostHomeworkDataAsync(Setting.apiURI + "Candidate/SaveHomework", homework)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save subject marks to remote server synchronously
        /// </summary>
        /// <param name="mark"></param>
        public bool SaveSubjectMarks(ExamMark mark)
        {
            // Posts one ExamMark serialized as JSON.
            Task.Run(() =>
                PostSubjectMarksDataAsync(Setting.apiURI + "Candidate/SaveSubjectMarks", mark)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save Notice to remote server synchronously
        /// </summary>
        /// <param name="notice"></param>
        public bool SaveNotice(Notice notice)
        {
            // Posts one Notice serialized as JSON.
            Task.Run(() =>
                PostNoticeDataAsync(Setting.apiURI + "Candidate/SaveNotice", notice)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save student Vehicle Mapping to remote server synchronously
        /// </summary>
        /// <param name="studentVehicleMapping"></param>
        public bool SaveStudentVehicleMapping(Student studentVehicleMapping)
        {
            // The mapping is carried in a Student object and sent through the same helper as
            // SaveStudent.
            Task.Run(() =>
                PostStudentDataAsync(Setting.apiURI + "Candidate/SaveStudentVehicleMapping", studentVehicleMapping)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save homework completion status to remote server synchronously
        /// </summary>
        /// <param name="homeworkCompletionLog"></param>
        public bool SaveHomeworkCompletionStatus(HomeworkCompletionLog homeworkCompletionLog)
        {
            // POSTs one completion record to its own route.
            Task.Run(() =>
                PostHomeworkCompletionStatusAsync(Setting.apiURI + "Candidate/SaveHomeworkCompletionStatus", homeworkCompletionLog)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save class teacher to remote server synchronously
        /// </summary>
        /// <param name="student"></param>
        public bool SaveClassTeacher(Student student)
        {
            // The class teacher assignment is carried in a Student object.
            Task.Run(() =>
                PostStudentDataAsync(Setting.apiURI + "Candidate/SaveClassTeacher", student)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save Vehicle Info to remote server synchronously
        /// </summary>
        /// <param name="vehicleInfo"></param>
        public bool SaveVehicleInfo(VehicleInfo vehicleInfo)
        {
            // Posts one VehicleInfo serialized as JSON.
            Task.Run(() =>
                PostVehicleInfoDataAsync(Setting.apiURI + "Candidate/SaveVehicleInfo", vehicleInfo)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save Assignment to remote server synchronously
        /// </summary>
        /// <param name="assignment"></param>
        public bool SaveAssignment(Assignment assignment)
        {
            // Posts one Assignment serialized as JSON.
            Task.Run(() =>
                PostAssignmentDataAsync(Setting.apiURI + "Candidate/SaveAssignment", assignment)).Wait();
            return success;
        }

        /// <summary>
        /// Function to save school Info to remote server synchronously
        /// </summary>
        /// <param name="assignment"></param>
        public string UploadSchoolData(Assignment assignment)
        {
            // Posts an Assignment body to the Client route, not the Candidate route.
            // Returns the task's result. After a successful request it holds the raw response
            // body. If the request throws, it is the "error" string the helper returns.
            return Task.Run(() =>
                PostUploadSchoolInfoDataAsync(Setting.apiURI + "Client/SaveSchoolInfo", assignment)).Result;
        }

        #endregion

        #region Other

        /// <summary>
        /// Reads into lstVehicle and returns the first record, or null when the body is "[]" or the
        /// request fails.
        /// </summary>
        public VehicleInfo GetVehicleInfoByUser(string securityKey)
        {
            Task.Run(() =>
                GetVehicleDataAsync(Setting.apiURI + "Candidate/GetVehicleInfoByUser?securityKey=" + securityKey)).Wait();
            if (lstVehicle.Count > 0)
            {
                return lstVehicle[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the shared lstVehicle, which GetVehicleInfoByUser replaces on its next call.
        /// </summary>
        public List<VehicleInfo> GetAllVehicles(string securityKey)
        {
            Task.Run(() =>
                GetVehicleDataAsync(Setting.apiURI + "Candidate/GetAllVehicles?securityKey=" + securityKey)).Wait();
            return lstVehicle;
        }

        #endregion

        #region DataService


        /// <summary>
        /// Method to execute get method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private async Task GetDataAsync(string uri)
        {
            // The field is reset before the request, so a "[]" body or a failed request leaves an
            // empty list, never an earlier result.
            lstStudent = new List<Student>();
            string strResult = null;

            // A new HttpClient is created and disposed for every request. No connection or header
            // state carries over between calls.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    // The status code is not checked. An error response's body goes to the same
                    // checks as a normal one, and if it is not a JSON array the deserializer
                    // throws and the error is logged.
                    strResult = await response.Content.ReadAsStringAsync();
                    // This is an exact text match. A body such as "[ ]" skips this branch, goes to
                    // the deserializer, and still yields an empty list, but then NoRecordFound is
                    // not set.
                    if (strResult == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // A body of "null" deserializes to null. The field then holds null, and
                    // callers that read Count on it will throw.
                    lstStudent = JsonSerializer.Deserialize<List<Student>>(strResult);
                }
                catch (Exception e)
                {
                    // The inner exception is logged when there is one, otherwise the exception
                    // itself. It is not rethrown, so the caller only sees the list left by the
                    // reset above.
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute get method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private async Task GetAssignmentDataAsync(string uri)
        {
            // Reset first, so a failed call returns an empty list rather than the assignments from
            // a previous call.
            lstAssignment = new List<Assignment>();
            string strResult = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    strResult = await response.Content.ReadAsStringAsync();
                    if (strResult == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstAssignment = JsonSerializer.Deserialize<List<Assignment>>(strResult);
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute get method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private async Task GetVehicleDataAsync(string uri)
        {
            // Reset first, so GetVehicleInfoByUser returns null rather than a stale vehicle when
            // nothing comes back.
            lstVehicle = new List<VehicleInfo>();
            string strResult = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    strResult = await response.Content.ReadAsStringAsync();
                    if (strResult == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstVehicle = JsonSerializer.Deserialize<List<VehicleInfo>>(strResult);
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute get method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private async Task GetAttendanceDataAsync(string uri)
        {
            // Reset first, so a failed call returns an empty list rather than the attendance from
            // a previous call.
            lstAttendance = new List<Attendance>();
            string strResult = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    strResult = await response.Content.ReadAsStringAsync();
                    if (strResult == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstAttendance = JsonSerializer.Deserialize<List<Attendance>>(strResult);
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute get method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private async Task GetHomeworkDataAsync(string uri)
        {
            // Reset first, so a failed call returns an empty list rather than the homework from a
            // previous call.
            lstHomework = new List<Homework>();
            string strResult = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    strResult = await response.Content.ReadAsStringAsync();
                    if (strResult == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstHomework = JsonSerializer.Deserialize<List<Homework>>(strResult);
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute get method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private async Task GetHomeworkCompletionLogDataAsync(string uri)
        {
            // Reset first, so a failed call returns an empty list rather than the log from a
            // previous call.
            lstHomeworkCompletionLog = new List<HomeworkCompletionLog>();
            string strResult = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    strResult = await response.Content.ReadAsStringAsync();
                    if (strResult == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstHomeworkCompletionLog = JsonSerializer.Deserialize<List<HomeworkCompletionLog>>(strResult);
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute get method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private async Task GetSchoolExamDataAsync(string uri)
        {
            // Reset first, so a failed call returns an empty list rather than the marks from a
            // previous call.
            lstSchoolExam = new List<SchoolExam>();
            string strResult = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    strResult = await response.Content.ReadAsStringAsync();
                    if (strResult == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstSchoolExam = JsonSerializer.Deserialize<List<SchoolExam>>(strResult);
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute get method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private async Task GetNoticeDataAsync(string uri)
        {
            // Reset first, so a failed call returns an empty list rather than the notices from a
            // previous call.
            lstNotice = new List<Notice>();
            string strResult = null;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    strResult = await response.Content.ReadAsStringAsync();
                    if (strResult == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstNotice = JsonSerializer.Deserialize<List<Notice>>(strResult);
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute put method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="vehicleLocation"></param>
        /// <returns></returns>
        private async Task PutVehicleLocationDataAsync(string uri, Student vehicleLocation)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // The body is JSON encoded as UTF-8, with the content type application/json.
                    StringContent content = new StringContent(JsonSerializer.Serialize(vehicleLocation), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts "true" or "false" in any letter case and with
                    // surrounding white space. Any other body, such as a JSON-quoted "\"true\"" or
                    // an error page, throws a FormatException. That exception is caught below and
                    // success is set to false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    // Exceptions are logged and not rethrown. The caller's result is then false.
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute put method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="homeworkCompletionLog"></param>
        /// <returns></returns>
        private async Task PutHomeworkRemarkDataAsync(string uri, HomeworkCompletionLog homeworkCompletionLog)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // The body is JSON encoded as UTF-8, with the content type application/json.
                    StringContent content = new StringContent(JsonSerializer.Serialize(homeworkCompletionLog), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // Same parse rule as the other helpers: any other body throws and sets
                    // success to false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute put method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="vehicleInfo"></param>
        /// <returns></returns>
        private async Task PutVehicleDataAsync(string uri, VehicleInfo vehicleInfo)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(vehicleInfo), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // A body that is not a plain true or false throws, and success is set to
                    // false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute put method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="candidate"></param>
        /// <returns></returns>
        private async Task PutCandidateDataAsync(string uri, Student candidate)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(candidate), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // Every Student update and the delete share this one success flag. Each call
                    // overwrites it, and a failure sets it to false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="homeworkCompletionLog"></param>
        /// <returns></returns>
        private async Task PostHomeworkCompletionStatusAsync(string uri, HomeworkCompletionLog homeworkCompletionLog)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(homeworkCompletionLog), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // Same parse rule: any other body throws and sets success to false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="student"></param>
        /// <returns></returns>
        private async Task PostStudentDataAsync(string uri, Student student)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(student), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // Shared by all Student saves. A failed call sets the flag to false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="homework"></param>
        /// <returns></returns>
        private async Task PostHomeworkDataAsync(string uri, Homework homework)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(homework), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // A body that is not a plain true or false throws, and success is set to
                    // false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute put method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="homework"></param>
        /// <returns></returns>
        private async Task PutHomeworkDataAsync(string uri, Homework homework)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(homework), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // A body that is not a plain true or false throws, and success is set to
                    // false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="lstStudent"></param>
        /// <returns></returns>
        private async Task PostCandidateDataAsync(string uri, List<Student> lstStudent)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(lstStudent), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="lstAttendance"></param>
        /// <returns></returns>
        private async Task PostAttendanceDataAsync(string uri, List<Attendance> lstAttendance)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(lstAttendance), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // The whole list goes in one request, so the server gives one true or false
                    // answer for all the records together.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="mark"></param>
        /// <returns></returns>
        private async Task PostSubjectMarksDataAsync(string uri, ExamMark mark)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(mark), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // A body that is not a plain true or false throws, and success is set to
                    // false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="notice"></param>
        /// <returns></returns>
        private async Task PostNoticeDataAsync(string uri, Notice notice)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(notice), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // A body that is not a plain true or false throws, and success is set to
                    // false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute put method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="notice"></param>
        /// <returns></returns>
        private async Task PutNoticeDataAsync(string uri, Notice notice)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(notice), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // A body that is not a plain true or false throws, and success is set to
                    // false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="vehicleInfo"></param>
        /// <returns></returns>
        private async Task PostVehicleInfoDataAsync(string uri, VehicleInfo vehicleInfo)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(vehicleInfo), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // A body that is not a plain true or false throws, and success is set to
                    // false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="assignment"></param>
        /// <returns></returns>
        private async Task PostAssignmentDataAsync(string uri, Assignment assignment)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(assignment), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // A body that is not a plain true or false throws, and success is set to
                    // false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                }
            }
        }

        /// <summary>
        /// Holds the last upload response body. It is
        /// written only when the body has been read.
        /// </summary>
        private string strResult;
        /// <summary>
        /// Method to execute post method of api
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="assignment"></param>
        /// <returns></returns>
        private async Task<string> PostUploadSchoolInfoDataAsync(string uri, Assignment assignment)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(assignment), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, content);
                     // The body is stored as it arrives, whatever the status code. No true or
                     // false parsing is applied, unlike the other Post helpers.
                     strResult = await response.Content.ReadAsStringAsync();
                    return strResult;
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                    // This value is the task's result only. It does not reach strResult.
                    return "error";
                }
            }
            
        }

        #endregion
    }

    #endregion
}

/*
 * Student record, also returned for teachers and school staff, that carries its own HTTP calls.
 * Read methods build GET query URLs under Setting.apiURI and pass them to GetDataAsync, which
 * returns a List<Student> and turns every error into an empty list. Write methods serialize a
 * whole Student to JSON and send it through UpdateStudentInfo (PUT) or SaveStudent (POST), reading
 * the reply body as a boolean. Calls share no state beyond Setting.apiURI, and each one creates
 * and disposes its own HttpClient.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.Core.Model
{
    public class Student
    {
        #region properties
        public string SecurityKey { get; set; }
        public long StudentId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Joins the three name parts with single spaces, and a null part becomes empty. So
        /// FirstName "A", MiddleName null and LastName "B" give "A  B", with two spaces. As a
        /// public getter it is also written out whenever the object is serialized for the update
        /// and save calls.
        /// </summary>
        public string FullName
        {
            get
            {
                return FirstName + " " + MiddleName + " " + LastName;
            }
        }
        public TELRANOR.Core.Model.Task.StudentTask Task { get; set; }
        public SchoolBoard SchoolBoard { get; set; }
        public School School { get; set; }
        public SchoolClass SchoolClass { get; set; }
        public SchoolDivision SchoolDivision { get; set; }
        public LearningMedium LearningMedium { get; set; }
        public Subject Subject { get; set; }
        public Gender Gender { get; set; }
        public string BirthDate { get; set; }
        public DateTime AdmissionDate { get; set; }
        public TeacherStandardMapping TeacherStandardMapping { get; set; }
        public long MemberId { get; set; }
        public String Address1 { get; set; }
        public String Pincode { get; set; }
        public Language Language { get; set; }
        /// <summary>
        /// System.Text.Json writes this byte array as a base64 string in the JSON body.
        /// </summary>
        public Byte[] Photo { get; set; }
        public String PhotoPath { get; set; }
        public DateTime RegDate { get; set; }
        public Role Role { get; set; }
        public Member Member { get; set; }
        public string PhotoFileName { get; set; }
        public string MobileNo { get; set; }
        public bool IsAppDownloaded { get; set; }
        public string Remark { get; set; }
        public List<EduService> lstEduService { get; set; }

        public long ReferalMemberId { get; set; }
        public string ReferalCode { get; set; }

        public string StudentType { get; set; }
        public int TotalPoint { get; set; }
        public int Rank { get; set; }
        public int SolvedGKChallenges { get; set; }
        public int KBViews { get; set; }
        public string LastVisitTime { get; set; }
        public UserLevel GalravoUserLevel { get; set; }
        public string Password { get; set; }
        public bool IsApproved { get; set; }
        public bool IsActive { get; set; }
        

        #endregion 

        #region functions

        /// <summary>
        /// Query values are concatenated directly, so schoolId 42 becomes "&amp;schoolId=42" in the
        /// URL.
        /// </summary>
        public async Task<List<Student>> GetTeacherBySchoolId(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "client/GetTeacherBySchoolId?securityKey=" + securityKey+ "&schoolId=" + schoolId);
        }

        /// <summary>
        /// Although its name describes an action, this uses the same GET helper. The caller gets
        /// back whatever list the endpoint returns, or an empty list on any failure, not a success
        /// flag.
        /// </summary>
        public async Task<List<Student>> ApproveSchoolStaff(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "client/ApproveSchoolStaff?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        public async Task<List<Student>> RemoveFromSchoolStaff(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "client/RemoveFromSchoolStaff?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        public async Task<List<Student>> GetStudentByMobileNo(string securityKey, string mobileNo)
        {
            return await GetDataAsync(Setting.apiURI + "User/GetStudentByMobileNo?securityKey=" + securityKey + "&mobileNo=" + mobileNo);
        }

        /// <summary>
        /// The list comes back in the order the endpoint sends it, because nothing here sorts by
        /// Rank or TotalPoint.
        /// </summary>
        public async Task<List<Student>> GetChallengeRanking(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetChallengeRanking?securityKey=" + securityKey);
        }

        public async Task<List<Student>> GetClassWiseScholarStudentStat(string securityKey, long sectionId)
        {
            return await GetDataAsync(Setting.apiURI + "Scholar/GetClassWiseScholarStudentStat?securityKey=" + securityKey + "&sectionId=" + sectionId);
        }

        public async Task<List<Student>> GetStandardRanking(string securityKey, long classId)
        {
            return await GetDataAsync(Setting.apiURI + "Scholar/GetStandardRanking?securityKey=" + securityKey + "&classId=" + classId);
        }

      #endregion

        #region All Update Method

        /// <summary>
        /// Each update wrapper below sends the entire serialized Student, not just the field its
        /// name mentions. Only the endpoint path passed to UpdateStudentInfo differs between them.
        /// </summary>
        public async Task<bool> UpdateSchool(Student student)
        {                        
            return await UpdateStudentInfo(student, "Candidate/UpdateSchool"); 
        }

        public async Task<bool> UpdateBoardStandard(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/UpdateBoardStandard");
        }

        public async Task<bool> UpdateBoardStandardDivision(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/UpdateBoardStandardDivision");
        }

        public async Task<bool> UpdateLearningMedium(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/UpdateLearningMedium");
        }

        public async Task<bool> UpdateDateofBirth(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/UpdateDateofBirth");
        }

        public async Task<bool> UpdateGender(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/UpdateGender");
        }

        public async Task<bool> UpdateDivision(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/UpdateDivision");
        }
        public async Task<bool> UpdateRole(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/UpdateRole");
        }
        public async Task<bool> SaveTeachingSubjectDivision(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/SaveTeachingSubjectDivision");
        }
        public async Task<bool> SaveTeachingStandard(Student student)
        {
            return await UpdateStudentInfo(student, "Candidate/SaveTeachingStandard");
        }
       
        #endregion

        #region common functions
        /// <summary>
        /// GetAsync does not throw on an error status, so the body is read either way. A body that
        /// is not a JSON array makes Deserialize throw, which lands in the catch. Unlike the write
        /// methods here, this catch does not log.
        /// </summary>
        private async Task<List<Student>> GetDataAsync(string uri)
        {
            List<Student> lstStudent = new List<Student>();
            string s = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    // A body of exactly "[]" skips deserialization. A body of "null" deserializes
                    // to null, and that null is returned as is.
                    if (s != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Student>>(s);
                    }
                    else
                    {
                        return lstStudent;
                    }

                }
                catch (Exception)
                {
                    return lstStudent;
                }
            }
        }

        /// <summary>
        /// functionName is a path appended to Setting.apiURI, so "Candidate/UpdateGender" targets
        /// Setting.apiURI + "Candidate/UpdateGender". The reply body is parsed with
        /// Convert.ToBoolean, which accepts "true" or "false" in any case with surrounding
        /// whitespace. Anything else, such as a quoted JSON string or an HTML error page, throws;
        /// that exception is logged and becomes false.
        /// </summary>
        public async Task<bool> UpdateStudentInfo(Student student, string functionName)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string json = "";
                    json = JsonSerializer.Serialize(student);
                    var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PutAsync(Setting.apiURI + functionName, stringContent);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch(Exception ex)
                {
                    // Logs the cause when the exception wraps another one, so a wrapped transport
                    // error is recorded by its inner exception's text.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// POST counterpart of UpdateStudentInfo with a fixed path. The same boolean parsing
        /// applies, so an empty body or any non-boolean text ends as false through the catch.
        /// </summary>
        public async Task<bool> SaveStudent(Student student)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string json = "";
                    json = JsonSerializer.Serialize(student);
                    var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(Setting.apiURI + "Candidate/SaveStudent", stringContent);
                    string result = await response.Content.ReadAsStringAsync();
                    return Convert.ToBoolean(result);

                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        #endregion
    }
}

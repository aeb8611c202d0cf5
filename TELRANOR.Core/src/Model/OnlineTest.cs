/*
 * An online test and its web API calls. Save and Update first copy their arguments onto this
 * instance, then serialize the whole object to JSON, send it, and read back a bare true/false. The
 * two queries build URLs for GetDataAsync, which returns a list of tests or an empty one. Because
 * the instance itself is the request body, any field a method does not set goes out with whatever
 * value it already holds. Failures are logged through ExceptionLog and reported as false or an
 * empty list.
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

    public class OnlineTest
    {
        public string SecurityKey { get; set; }

        public long TestId { get; set; }

        public string TestName { get; set; }

        public int TestTime { get; set; }

        public int TotalQuestion { get; set; }

        public School School { get; set; }

        public Subject Subject { get; set; }

        public SchoolClass SchoolClass { get; set; }

        public SchoolDivision SchoolClassSection { get; set; }

        public SchoolStaff SchoolStaff { get; set; }

        public bool IsPublished { get; set; }

        public DateTime CreateTime { get; set; }

        public int ObtainedMark { get; set; }

        #region PUT
        /// <summary>
        /// Creates fresh nested School, Subject, SchoolClassSection, SchoolClass and SchoolStaff
        /// objects, each holding only its id, and replaces any earlier ones on this instance.
        /// TestId, TotalQuestion, CreateTime and ObtainedMark are not set here, so they are sent as
        /// they stand.
        /// </summary>
        public async Task<bool> Save(string securityKey, string testName, long subjectId,long sectionId, long classId, long staffId, bool isPublished, int testTime, long schoolId)
        {
            this.SecurityKey = securityKey;
            School = new School();
            School.SchoolId = schoolId;
            this.TestName = testName;
            Subject = new Subject();
            Subject.SubjectId = subjectId;
            SchoolClassSection = new SchoolDivision();
            SchoolClassSection.DivisionId = sectionId;
            SchoolClass = new SchoolClass();
            SchoolClass.ClassId = classId;
            SchoolStaff = new SchoolStaff();
            SchoolStaff.StaffId = staffId;
            this.IsPublished = isPublished;
            this.TestTime = testTime;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // The serializer walks nested objects too, so each child goes out with its id
                    // filled and its other fields as a new instance holds them.
                    StringContent content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "OnlineTest/SaveOnlineTest", content);
                    string result = await response.Content.ReadAsStringAsync();
                    // Only "true" or "false" in any case will parse. Any other body throws
                    // FormatException and becomes false in the catch.
                    if (Convert.ToBoolean(result))
                        return true;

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
        /// Sets only the id, name, publish flag and time. The nested objects are left alone, so
        /// after Save or a load they are sent again, and on a fresh instance they are sent as null.
        /// </summary>
        public async Task<bool> Update(string securityKey, long testId, string testName, bool isPublished,int testTime)
        {
            this.SecurityKey = securityKey;
            this.TestId = testId;
            this.TestName = testName;
            this.IsPublished = isPublished;
            this.TestTime = testTime;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(Setting.apiURI + "OnlineTest/UpdateOnlineTest", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;

                    return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        #endregion

        #region GET API
        public async Task<List<OnlineTest>> GetOnlineTestByClassSubject(string securityKey, long classId, long subjectId, long schoolId, long sectionId)
           {
            // For example, classId 3, subjectId 5, schoolId 1 and sectionId 2 give
            // "...?securityKey=K&classId=3&subjectId=5&schoolId=1&sectionId=2".
            return await this.GetDataAsync(Setting.apiURI + "OnlineTest/GetOnlineTestByClassSubject?securityKey=" + securityKey + "&classId=" + classId + "&subjectId=" + subjectId + "&schoolId=" + schoolId+ "&sectionId=" + sectionId);
        }

        public async Task<List<OnlineTest>> GetOnlineTestByAdmissionId(string securityKey, long admissionId, long subjectId, long schoolId,long classId)
        {
            return await this.GetDataAsync(Setting.apiURI + "OnlineTest/GetOnlineTestByAdmissionId?securityKey=" + securityKey + "&admissionId=" + admissionId + "&subjectId=" + subjectId + "&schoolId=" + schoolId + "&classId=" + classId);
        }

        /// <summary>
        /// result starts null, so the first branch always runs and the else branch is never
        /// reached.
        /// </summary>
        private async Task<List<OnlineTest>> GetDataAsync(string uri)
        {
            List<OnlineTest> lstOnlineTest = new List<OnlineTest>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        var response = await httpClient.GetAsync(uri);
                        result = await response.Content.ReadAsStringAsync();
                        if (result != "[]")
                        {
                            // Default options bind JSON names case-sensitively. A body that is not
                            // a JSON array of tests throws and ends in the catch.
                            lstOnlineTest = JsonSerializer.Deserialize<List<OnlineTest>>(result);
                        }
                    }
                    else
                    {
                        lstOnlineTest = JsonSerializer.Deserialize<List<OnlineTest>>(result);
                    }

                    return lstOnlineTest;
                }
                catch (Exception ex)
                {
                    // Every step that can throw comes before the assignment above, so the list
                    // returned here is still the empty one.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return lstOnlineTest;
                }
            }
        }
        #endregion
    }
}

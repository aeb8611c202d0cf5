/*
 * A test question and its web API calls. Save, Update and AddQuestionToTest copy their arguments
 * onto this instance and send the whole object as JSON, reading back a bare true/false. The two
 * delete methods pass ids in a GET query instead, and the three list queries go through
 * GetDataAsync. Save carries no test id, so linking a question to a test is a separate
 * AddQuestionToTest call with both ids. DeleteQuestionFromTest takes the MappingId of such a link
 * rather than a question id. Failures are logged through ExceptionLog and reported as false or an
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
    public class OnlineTestQuestion
    {
        public string SecurityKey { get; set; }

        public long QuestionId { get; set; }

        public string QuestionText { get; set; }

        public string QuestionImage { get; set; }

        public byte[] QuestionImageData { get; set; }

        public string Option1Text { get; set; }

        public string Option2Text { get; set; }

        public string Option3Text { get; set; }

        public string Option4Text { get; set; }

        public int AnswerOption { get; set; }

        public int Marks { get; set; }

        public bool IsImageAvailable { get; set; }

        public long MappingId { get; set; }

        public OnlineTest OnlineTest { get; set; }

        public Subject Subject { get; set; }

        public SchoolClass SchoolClass { get; set; }

        public School School { get; set; }

        public SchoolStaff SchoolStaff { get; set; }

        #region put API
        /// <summary>
        /// Creates new Subject, SchoolClass, School and SchoolStaff objects holding only their ids.
        /// OnlineTest, QuestionId and MappingId are not touched, so they are sent with whatever
        /// this instance already holds.
        /// </summary>
        public async Task<bool> Save(string securityKey, long subjectid, long classId, long schoolId, long staffId,string questionText, string questionImage, string option1, string option2, string option3, string option4, int ansOption, int marks, byte[] imageData)
        {
            this.SecurityKey = securityKey;
            this.Subject = new Subject();
            this.Subject.SubjectId = subjectid;
            this.SchoolClass = new SchoolClass();
            this.SchoolClass.ClassId = classId;
            this.School = new School();
            this.School.SchoolId = schoolId;
            this.SchoolStaff = new SchoolStaff();
            this.SchoolStaff.StaffId = staffId;
            this.QuestionText = questionText;
            this.QuestionImage = questionImage;
            this.Option1Text = option1;
            this.Option2Text = option2;
            this.Option3Text = option3;
            this.Option4Text = option4;
            this.AnswerOption = ansOption;
            this.Marks = marks;
            // System.Text.Json writes the byte array as a base64 string, so an image makes the
            // request body about a third larger than its raw bytes.
            this.QuestionImageData = imageData;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "OnlineTest/SaveOnlineTestQuestion", content);
                    string result = await response.Content.ReadAsStringAsync();
                    // A body other than "true" or "false" in any case throws FormatException,
                    // which is caught below and returned as false.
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
        /// Sets the question's own fields for the given id but leaves the nested subject, class,
        /// school, staff and test objects unchanged. On a fresh instance those objects are
        /// serialized as null.
        /// </summary>
        public async Task<bool> Update(string securityKey, long questionId, string questionText, string questionImage, string option1, string option2, string option3, string option4, int ansOption, int marks, byte[] imageData)
        {
            this.SecurityKey = securityKey;
            this.QuestionId = questionId;
            this.QuestionText = questionText;
            this.QuestionImage = questionImage;
            this.Option1Text = option1;
            this.Option2Text = option2;
            this.Option3Text = option3;
            this.Option4Text = option4;
            this.AnswerOption = ansOption;
            this.Marks = marks;
            this.QuestionImageData = imageData;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(Setting.apiURI + "OnlineTest/UpdateOnlineTestQuestion", content);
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

        /// <summary>
        /// Links an existing question to a test by sending this object with QuestionId and a new
        /// OnlineTest holding only TestId. The question's text and options go along with whatever
        /// values the instance already holds.
        /// </summary>
        public async Task<bool> AddQuestionToTest(string securityKey, long questionId, long testId)
        {
            this.SecurityKey = securityKey;
            this.QuestionId = questionId;
            // Replaces any earlier OnlineTest on this instance, so afterwards it refers only to
            // the given test id.
            this.OnlineTest = new OnlineTest();
            this.OnlineTest.TestId = testId;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "OnlineTest/AddQuestionToTest", content);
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

        /// <summary>
        /// Deletes by question id through a GET request. The securityKey and questionId go in the
        /// query string, and the reply must be "true" or "false".
        /// </summary>
        public async Task<bool> Delete(string securityKey, long questionId)
        {
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // result is always null here, so the request is always made and the else
                    // branch never runs.
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        var response = await httpClient.GetAsync(Setting.apiURI + "OnlineTest/DeleteQuestion?securityKey=" + securityKey + "&questionId=" + questionId);
                        result = await response.Content.ReadAsStringAsync();
                        // A non-boolean body throws FormatException here, and the catch below
                        // returns false. So false covers both a refusal and a malformed reply.
                        return Convert.ToBoolean(result);
                    }
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return false;
                }
            }
        }


        /// <summary>
        /// Removes a question from a test using the link's MappingId, not a question or test id.
        /// Otherwise it works like Delete.
        /// </summary>
        public async Task<bool> DeleteQuestionFromTest(string securityKey, long mappingId)
        {
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        var response = await httpClient.GetAsync(Setting.apiURI + "OnlineTest/DeleteQuestionFromTest?securityKey=" + securityKey + "&mappingId=" + mappingId);
                        result = await response.Content.ReadAsStringAsync();
                        return Convert.ToBoolean(result);
                    }
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return false;
                }
            }
        }
        #endregion

        #region GET API
        public async Task<List<OnlineTestQuestion>> GetQuestionListByTestId(string securityKey, long testId)
           {
            return await this.GetDataAsync(Setting.apiURI + "OnlineTest/GetQuestionListByTestId?securityKey=" + securityKey + "&testId=" + testId);
        }

        /// <summary>
        /// For example, subjectId 5, classId 3 and schoolId 1 give
        /// "...GetAllQuestionBySubjectClass?securityKey=K&amp;subjectId=5&amp;classId=3&amp;schoolId=1".
        /// </summary>
        public async Task<List<OnlineTestQuestion>> GetAllQuestionBySubjectClass(string securityKey, long subjectId, long classId, long schoolId)
        {
            return await this.GetDataAsync(Setting.apiURI + "OnlineTest/GetAllQuestionBySubjectClass?securityKey=" + securityKey + "&subjectId=" + subjectId + "&classId=" + classId + "&schoolId=" + schoolId);
        }

        /// <summary>
        /// Uses the same filters as GetAllQuestionBySubjectClass, with testId appended as a fifth
        /// query value.
        /// </summary>
        public async Task<List<OnlineTestQuestion>> GetRemainingQuesToAddInTest(string securityKey, long subjectId, long classId, long schoolId,long testId)
        {
            return await this.GetDataAsync(Setting.apiURI + "OnlineTest/GetRemainingQuesToAddInTest?securityKey=" + securityKey + "&subjectId=" + subjectId + "&classId=" + classId + "&schoolId=" + schoolId + "&testId=" + testId);
        }

        /// <summary>
        /// Gives an empty list on "[]" or on failure; the else branch is unreachable since result
        /// starts null.
        /// </summary>
        private async Task<List<OnlineTestQuestion>> GetDataAsync(string uri)
        {
            List<OnlineTestQuestion> lstQuestion = new List<OnlineTestQuestion>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        var response = await httpClient.GetAsync(uri);
                        result = await response.Content.ReadAsStringAsync();
                        // This is an exact string comparison, so only the body "[]" skips
                        // deserialization. Any other text, including an error page, is parsed and
                        // fails into the catch if it is not a JSON array of questions.
                        if (result != "[]")
                        {
                            // Default options bind JSON names case-sensitively, and byte array
                            // fields are read back from base64 strings.
                            lstQuestion = JsonSerializer.Deserialize<List<OnlineTestQuestion>>(result);
                        }
                    }
                    else
                    {
                        lstQuestion = JsonSerializer.Deserialize<List<OnlineTestQuestion>>(result);
                    }

                    return lstQuestion;
                }
                catch (Exception ex)
                {
                    // Each step that can throw precedes the assignment above, so the list returned
                    // after an error is always the empty one.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return lstQuestion;
                }
            }
        }
        #endregion
    }
}

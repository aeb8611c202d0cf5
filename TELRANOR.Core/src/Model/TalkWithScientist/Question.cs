/*
 * Saves a student's question for a talk program and lists a program's questions, through the
 * Competition routes of the web API. Save stores the text and wraps the student and program ids in
 * new Student and TalkProgram objects on this instance. It then posts the whole object as JSON and
 * reads the reply as a boolean, while GetTWSQuestions passes its URL to GetDataAsync. Failures are
 * logged and come back as false or an empty list.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.TalkWithScientist
{
    public class Question
    {
        public string SecurityKey { get; set; }
        public long QuestinoId { get; set; }
        public string QuestionText { get; set; }
        public Student Student { get; set; }
        public TalkProgram TalkProgram { get; set; }
        public DateTime CreateTime { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>
        /// CreateTime and IsSelected are not set here, so they are sent with their current values;
        /// on a fresh instance CreateTime is DateTime.MinValue and IsSelected is false.
        /// </summary>
        public async Task<bool> Save(string securityKey, string questionText, long programId, long studentId)
        {
            SecurityKey = securityKey;
            QuestionText = questionText;
            this.Student = new Student();
            this.Student.StudentId = studentId;
            this.TalkProgram = new TalkProgram();
            this.TalkProgram.ProgramId = programId;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // Create url
                    string url = Setting.apiURI + "Competition/SaveTWSQuestion";

                    string serializedData = JsonSerializer.Serialize(this);

                    // Post data to api
                    var response = await client.PostAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    // Any body other than true or false throws inside Convert.ToBoolean and is
                    // reported as false by the catch.
                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    if (Convert.ToBoolean(data))
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends only the program id; no security key goes with this request.
        /// </summary>
        public async Task<List<Question>> GetTWSQuestions(long programId)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetTWSQuestions?programId=" + programId);
        }

        private async Task<List<Question>> GetDataAsync(string uri)
        {
            List<Question> lstQuestion = new List<Question>();

            string data = null;
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(uri);

                    data = await response.Content.ReadAsStringAsync();

                    // Exact text check; an empty list is returned both here and on failure.
                    if (data != "[]")
                    {
                        // Deserialize then store object in list of type Question
                        return JsonSerializer.Deserialize<List<Question>>(data);
                    }
                    else
                    {
                        return lstQuestion;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return lstQuestion;
            }
        }
    }
}

/*
 * Loads the questions of one Galravo level for a student and sends back each answer.
 * GetQuestionByGalravoLevel builds a GET URL under Setting.apiURI and hands it to GetDataAsync,
 * which returns the deserialized list. UpdateAnswerOfGalravoLevelQuestion serializes a whole
 * UserLevelQuestion and PUTs it as JSON. It logs a failure through Helper.ExceptionLog and reports
 * false, while the GET path logs nothing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    /// <summary>
    /// One question of a Galravo level assessment with the student's answer and its scoring.
    /// </summary>
    public class UserLevelQuestion
    {
        /// <summary>
        /// UpdateAnswerOfGalravoLevelQuestion sends no query string, so in that call the key goes
        /// only inside the serialized object. Set this property before the PUT.
        /// </summary>
        public string SecurityKey { get; set; }
        public UserLevel UserLevel { get; set; }
        public Student Student { get; set; }
        public ChapterQuestion Question { get; set; }
        public int UserAns { get; set; }
        public int EarnPoints { get; set; }
        public int TimeBonus { get; set; }
        public int TimeTaken { get; set; }
        public bool IsCorrect { get; set; }
        public bool IsLastQuestion { get; set; }

        public async Task<List<UserLevelQuestion>> GetQuestionByGalravoLevel(string securityKey, long studentId, long userLevelId, long chapterId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetQuestionByGalravoLevel?securityKey={securityKey}&studentId={studentId}&userLevelId={userLevelId}&chapterId={chapterId}");
        }

        public async Task<bool> UpdateAnswerOfGalravoLevelQuestion(UserLevelQuestion question)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    // Every public property is written, so the nested UserLevel, Student and
                    // ChapterQuestion objects go out in full along with the answer fields.
                    var serializedData = JsonSerializer.Serialize<UserLevelQuestion>(question);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PutAsync(Setting.apiURI + $"galravo/UpdateAnswerOfGalravoLevelQuestion", payload);
                    string result = await response.Content.ReadAsStringAsync();

                    // Convert.ToBoolean accepts "true" or "false" in any case, with surrounding
                    // whitespace. An empty body, a quoted JSON string or an error page throws
                    // FormatException and ends in the catch as false.
                    if (Convert.ToBoolean(result))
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
                    // When there is an inner exception, it is logged in place of the wrapping one.
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// An exact "[]" body or any exception gives an empty list without logging.
        /// </summary>
        private async Task<List<UserLevelQuestion>> GetDataAsync(string uri)
        {
            List<UserLevelQuestion> lstQuestion = new List<UserLevelQuestion>();
            string json = null;

            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    // An error status does not throw here; its body still goes on to Deserialize.
                    var response = await hc.GetAsync(uri);
                    json = await response.Content.ReadAsStringAsync();

                    if (json != "[]")
                    {
                        // Keys are matched case-sensitively to these property names. A body of
                        // "null" gives null, not an empty list.
                        return JsonSerializer.Deserialize<List<UserLevelQuestion>>(json);
                    }
                    else
                    {
                        return lstQuestion;
                    }
                }
                catch (Exception ex)
                {
                    return lstQuestion;
                }
            }
        }
    }
}

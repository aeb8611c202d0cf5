/*
 * Holds one multiple-choice question of a teacher challenge. It carries text plus an optional
 * image name and bytes for the question and for each of four options, the correct option and
 * marks, and a student's answer with its points, time bonus and time taken. Four readers fetch
 * question lists for a challenge, for a student's result, or for an assignment participant's
 * result. All of them share GetDataAsync, which returns an empty list on "[]" or on any failure.
 * Three writers send one whole question with POST or PUT and read back a true or false body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class TeacherChallengeQuestion
    {
        public long TcQuestionId { get; set; }
        public long UserQuestionId { get; set; }
        public string SecurityKey { get; set; }
        public TeacherChallenge TeacherChallenge { get; set; }
        public SyllabusChapter Chapter { get; set; }
        public Student Student { get; set; }
        public DateTime CreateTime { get; set; }
        public int QuestionNo { get; set; }
        public string QuestionText { get; set; }
        public string QuestionImageName { get; set; }
        /// <summary>
        /// System.Text.Json writes and reads byte[] values as base64 strings, so image data grows
        /// by about a third in every request and response body.
        /// </summary>
        public byte[] QuestionImageData { get; set; }
        /// <summary>
        /// This flag is separate from QuestionImageData, and nothing in this class keeps the two in
        /// step, so whoever fills the object must set both.
        /// </summary>
        public bool IsQueImageAvailable { get; set; }
        public string Option1Text { get; set; }
        public string Option1ImageName { get; set; }
        public byte[] Option1ImageData { get; set; }
        public bool IsOption1ImageAvailable { get; set; }
        public string Option2Text { get; set; }
        public string Option2ImageName { get; set; }
        public byte[] Option2ImageData { get; set; }
        public bool IsOption2ImageAvailable { get; set; }
        public string Option3Text { get; set; }
        public string Option3ImageName { get; set; }
        public bool IsOption3ImageAvailable { get; set; }
        public byte[] Option3ImageData { get; set; }
        public string Option4Text { get; set; }
        public string Option4ImageName { get; set; }
        public byte[] Option4ImageData { get; set; }
        public bool IsOption4ImageAvailable { get; set; }
        /// <summary>
        /// CorrectAnsOption and UserAns are plain ints with no range check. IsCorrect is only sent
        /// or received and is never computed from them in this class.
        /// </summary>
        public int CorrectAnsOption { get; set; }
        public int Marks { get; set; }
        public int UserAns { get; set; }
        /// <summary>
        /// EarnPoints, TimeBonus and TimeTaken come from server replies or from the caller; this
        /// class does no arithmetic on them.
        /// </summary>
        public int EarnPoints { get; set; }
        public int TimeBonus { get; set; }
        public int TimeTaken { get; set; }
        public bool IsCorrect { get; set; }

        /// <summary>
        /// Fetches the question list for one challenge as seen by one student; both ids go
        /// unencoded into the query string.
        /// </summary>
        public async Task<List<TeacherChallengeQuestion>> GetTeacherChallengeQuestion(string securityKey, long studentId, long challengeId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetTeacherChallengeQuestion?securityKey={securityKey}&studentId={studentId}&challengeId={challengeId}");
        }

        /// <summary>
        /// Fetches by challenge alone, with no student id in the request.
        /// </summary>
        public async Task<List<TeacherChallengeQuestion>> GetTeacherChallengeQB(string securityKey, long challengeId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetTeacherChallengeQB?securityKey={securityKey}&challengeId={challengeId}");
        }

        /// <summary>
        /// Here challengeId comes before studentId, the reverse of GetTeacherChallengeQuestion, so
        /// positional arguments must follow each signature.
        /// </summary>
        public async Task<List<TeacherChallengeQuestion>> GetChallengeResultByChallengeId(string securityKey, long challengeId, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetChallengeResultByChallengeId?securityKey={securityKey}&challengeId={challengeId}&studentId={studentId}");
        }

        /// <summary>
        /// Sends assignmentId and participantId to an assignment route but still parses the reply
        /// as TeacherChallengeQuestion rows, so the server's JSON must use these property names.
        /// </summary>
        public async Task<List<TeacherChallengeQuestion>> GetAssignmentResultByParticipantId(string securityKey, long assignmentId, long participantId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetAssignmentResultByParticipantId?securityKey={securityKey}&assignmentId={assignmentId}&participantId={participantId}");
        }

        /// <summary>
        /// PUTs the whole question, image byte arrays included, so an answer update also carries
        /// any image data the object still holds.
        /// </summary>
        public async Task<bool> UpdateChallengeAnswer(TeacherChallengeQuestion question)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<TeacherChallengeQuestion>(question);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PutAsync(Setting.apiURI + $"galravo/UpdateChallengeAnswer", payload);
                    string result = await response.Content.ReadAsStringAsync();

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
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns a fresh empty list for an exact "[]" body, or on any exception such as a network
        /// error, an empty body or bad JSON, without logging. Other bodies are parsed, and a body
        /// of null comes back as a null list.
        /// </summary>
        private async Task<List<TeacherChallengeQuestion>> GetDataAsync(string uri)
        {
            List<TeacherChallengeQuestion> lstQuestion = new List<TeacherChallengeQuestion>();
            string json = null;

            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var response = await hc.GetAsync(uri);
                    json = await response.Content.ReadAsStringAsync();

                    if (json != "[]")
                    {
                        return JsonSerializer.Deserialize<List<TeacherChallengeQuestion>>(json);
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

        /// <summary>
        /// POSTs a new question. The reply is handled as in UpdateChallengeAnswer: true or false
        /// text maps to the bool, and anything else throws, is logged, and gives false.
        /// </summary>
        public async Task<bool> SaveTeacherChallengeQuestion(TeacherChallengeQuestion question)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<TeacherChallengeQuestion>(question);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PostAsync(Setting.apiURI + $"galravo/SaveTeacherChallengeQuestion", payload);
                    string result = await response.Content.ReadAsStringAsync();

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
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// The route is spelled UpdateChallangeQuestion, unlike the method name, and the URL must
        /// keep that spelling to reach the server's path.
        /// </summary>
        public async Task<bool> UpdateChallengeQuestion(TeacherChallengeQuestion question)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<TeacherChallengeQuestion>(question);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PutAsync(Setting.apiURI + $"galravo/UpdateChallangeQuestion", payload);
                    string result = await response.Content.ReadAsStringAsync();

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
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
    }
}

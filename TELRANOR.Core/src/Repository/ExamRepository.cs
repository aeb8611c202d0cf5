/*
 * Wraps the exam web API in blocking calls. Each public method builds a URL, or a JSON body from
 * its argument, runs one of six private async helpers on the thread pool through Task.Run, waits,
 * and returns whatever that helper left in a field. The four GET helpers each replace their own
 * static list, fill it from the JSON array reply, and leave it empty on a "[]" reply or on a
 * caught error, which is logged. Because results travel through fields, a public method may read
 * its field only after Wait returns.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    public class ExamRepository
    {
        /// <summary>
        /// Outcome of the latest answer save. It starts true, but PutExamDataAsync assigns it in
        /// both branches and in its catch, so the value returned after a save reflects that
        /// request.
        /// </summary>
        bool success = true;
        Setting setting = new Setting();
        /// <summary>
        /// Static, so each of these four lists is one object shared by every ExamRepository
        /// instance. The helpers replace a list rather than clearing it, so a list returned by an
        /// earlier call keeps its contents after a later call.
        /// </summary>
        static List<Student> lstStudent= new List<Student>();
        static List<Exam> lstExam= new List<Exam>();
        static List<DailyChallenge> lstDailyChallenge= new List<DailyChallenge>();
        /// <summary>
        /// Holds the reply of whichever of the five question getters ran last. Each getter returns
        /// it right after its own helper has replaced it.
        /// </summary>
        static List<Question> lstQuestion= new List<Question>();
        /// <summary>
        /// Set only by PostCandidateDataAsync, which zeroes it before each request. Read by
        /// SaveCandidate.
        /// </summary>
        long memberId;
        bool NoRecordFound;
        public List<Student> GetCandidateListByMember(string securityKey)
        {
            // Task.Run starts the helper on a thread-pool thread and Wait blocks until it
            // finishes, so lstStudent has already been replaced when it is returned. Request and
            // JSON errors are caught in the helper, so they show up here as an empty list.
            Task.Run(() => GetCandidateDataAsync(Setting.apiURI+ "exam/GetCandidateListByMember?securityKey=" + securityKey)).Wait();
            return lstStudent;
        }
        public List<Question> GetMahaGeniusQuestion(string securityKey)
        {
            Task.Run(() => GetQuestionDataAsync(Setting.apiURI + "exam/GetMahaGeniusQuestion?securityKey=" + securityKey)).Wait();
            return lstQuestion;
        }
        public List<Exam> GetDLSExamsByMember(string securityKey)
        {
            Task.Run(() => GetExamDataAsync(Setting.apiURI + "exam/GetDLSExamsByMember?securityKey=" + securityKey)).Wait();
            return lstExam;
        }
        public  DailyChallenge GetDailyChallengeQuestions(string securityKey, long dailyChallengeId, long admissionId, long languageId)
        {
            // The ids are joined by string concatenation. With dailyChallengeId 5, admissionId 12
            // and languageId 2, the query ends in &dailyChallengeId=5&admissionId=12&languageId=2.
            Task.Run(() => GetDailyChallengeDataAsync(Setting.apiURI + "exam/GetDailyChallengeQuestions?securityKey=" + securityKey + "&dailyChallengeId=" + dailyChallengeId + "&admissionId=" + admissionId + "&languageId="+ languageId)).Wait();
            // Only the first element of the reply array is returned. An empty array, a failed
            // request or a body that does not parse leaves the list empty and yields null.
            if (lstDailyChallenge.Count > 0)
                return lstDailyChallenge[0];
            else return null;
        }
        public List<Question> GetSubjectExamsPaper(string securityKey, long languageId,long admissionId)
        {
            Task.Run(() => GetQuestionDataAsync(Setting.apiURI + "exam/GetSubjectExamsPaper?securityKey=" + securityKey + "&languageId=" + languageId + "&admissionId=" + admissionId)).Wait();
            return lstQuestion;
        }
        public List<Exam> GetSubjectTestListByAdmissionId(string securityKey,long admissionId)
        {
            Task.Run(() => GetExamDataAsync(Setting.apiURI + "exam/GetSubjectTestListByAdmissionId?securityKey=" + securityKey + "&admissionId=" + admissionId)).Wait();
            return lstExam;
        }
        public List<DailyChallenge> GetDailyChallengeByAdmissionId(string securityKey, long admissionId)
        {
            Task.Run(() => GetDailyChallengeDataAsync(Setting.apiURI + "exam/GetDailyChallengeByAdmissionId?securityKey=" + securityKey + "&admissionId=" + admissionId)).Wait();
            return lstDailyChallenge;
        }
        public List<Question> GetDailyChallengeResult(string securityKey, long dailyChallengeId)
        {
            Task.Run(() => GetQuestionDataAsync(Setting.apiURI + "exam/GetDailyChallengeResult?securityKey=" + securityKey + "&dailyChallengeId=" + dailyChallengeId)).Wait();
            return lstQuestion;
        }
        public List<Question> GetSubjectExamsResult(string securityKey, long admissionId, int examNo)
        {
            Task.Run(() => GetQuestionDataAsync(Setting.apiURI + "exam/GetSubjectExamsResult?securityKey=" + securityKey + "&admissionId=" + admissionId + "&examNo="+ examNo)).Wait();
            return lstQuestion;
        }
        public List<Question> GetQuestionsOfTheDay(string securityKey,string date,int languageId, string category)
        {
            // date and category are appended exactly as given, without URL encoding. The date
            // format is whatever the server accepts, and any & or # in these values is read as URL
            // syntax.
            Task.Run(() => GetQuestionDataAsync(Setting.apiURI + "exam/GetQuestionsOfTheDay?securityKey=" + securityKey + "&date="+ date + "&languageId=" + languageId + "&category=" + category)).Wait();
            return lstQuestion;
        }
        public long SaveCandidate(Student candidate)
        {
            // The candidate goes out as the JSON body of a POST, and the reply text is expected to
            // be a bare integer.
            Task.Run(() => PostCandidateDataAsync(Setting.apiURI + "exam/SaveCandidate", candidate)).Wait();
            // memberId holds the reply when it parses as a number. Otherwise it is 0.
            return memberId;
        }
        public bool SaveCandidateAnswer(List<Question> lstQuestion)
        {
            Task.Run(() => PutExamDataAsync(Setting.apiURI + "exam/SaveCandidateAnswer", lstQuestion)).Wait();
            // success holds the reply when it parses as a boolean. If the request throws or
            // the reply does not parse, false is returned.
            return success;
        }
        public bool SaveDailyChallengeAnswer(List<Question> lstQuestion)
        {
            Task.Run(() => PutExamDataAsync(Setting.apiURI + "exam/SaveDailyChallengeAnswer", lstQuestion)).Wait();
            return success;
        }
        /// <summary>
        /// Replaces lstStudent with a new empty list before the request. The empty-reply and
        /// exception paths then leave it empty instead of holding the previous call's data.
        /// </summary>
        private async Task GetCandidateDataAsync(string uri)
        {
            lstStudent = new List<Student>();
            string result =null;
           
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // GetAsync does not throw for an error status such as 404. The body is still
                    // read and, unless it is exactly "[]", passed to the deserializer, which
                    // throws on non-array text into the catch.
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    // This is an exact string compare. "[]" skips deserialization, while "[ ]" or
                    // "[]" followed by a newline is deserialized and gives an empty list all the
                    // same.
                    if(result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // Default serializer options apply, so JSON property names are matched to
                    // Student case-sensitively. The literal body null yields a null list.
                    lstStudent = System.Text.Json.JsonSerializer.Deserialize
                           <List<Student>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself,
                    // then returns normally so the caller's Wait does not throw.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        private async Task GetQuestionDataAsync(string uri)
        {
            lstQuestion = new List<Question>();
            string result = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstQuestion = System.Text.Json.JsonSerializer.Deserialize
                           <List<Question>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        private async Task GetExamDataAsync(string uri)
        {
           lstExam = new List<Exam>();
            string result = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstExam = System.Text.Json.JsonSerializer.Deserialize
                           <List<Exam>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        private async Task GetDailyChallengeDataAsync(string uri)
        {
           lstDailyChallenge = new List<DailyChallenge>();
            string result = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstDailyChallenge = System.Text.Json.JsonSerializer.Deserialize
                           <List<DailyChallenge>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        private async Task PostCandidateDataAsync(string uri, Student candidate)
        {
            string result = null;
            // Zeroed before the request so that a failed save returns 0 rather than the id from an
            // earlier save through this instance.
            memberId = 0;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpContent = new StringContent(System.Text.Json.JsonSerializer.Serialize(candidate), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, httpContent);
                    result = await response.Content.ReadAsStringAsync();
                    // Convert.ToInt64 accepts surrounding whitespace and a sign, so a reply of
                    // 1045 gives 1045. A quoted JSON string throws FormatException and a number
                    // above Int64.MaxValue throws OverflowException; both are caught and leave
                    // memberId at 0.
                    memberId = Convert.ToInt64(result);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        /// <summary>
        /// The lstQuestion parameter hides the static field of the same name, so the list passed in
        /// is what gets serialized.
        /// </summary>
        private async Task PutExamDataAsync(string uri, List<Question> lstQuestion)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpContent = new StringContent(System.Text.Json.JsonSerializer.Serialize(lstQuestion), Encoding.UTF8, "application/json");
                    // The status code is not checked; only the reply text decides success.
                    var response = await httpClient.PutAsync(uri, httpContent);
                    var result = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts "true" or "false" in any letter case. Any other
                    // body throws a FormatException, which is logged and sets success to false.
                    if (Convert.ToBoolean(result))
                        success = true;
                    else success = false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    success = false;
                }
            }
        }
    }
}

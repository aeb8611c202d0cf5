/*
 * Holds a test question for chapters and topics. It has four options, each with text, an image
 * name, image bytes and an availability flag, plus the answer, an explanation and per-attempt
 * result fields. The Get methods build Galravo URLs and share GetDataAsync, which returns an empty
 * list when the body is "[]" or when anything throws. SaveGalravoQuestion and
 * UpdateGalravoQuestion send a question passed in as an argument and read a boolean from the
 * reply, so the instance they are called on supplies no data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class ChapterQuestion
    {
        public string SecurityKey { get; set; }
        public SchoolStaff Staff { get; set; }
        public DateTime CreateTime { get; set; }
        public long QuestionId { get; set; }
        public SyllabusChapter Chapter { get; set; }
        public string QuestionText { get; set; }
        public string QuestionImage { get; set; }
        public byte[] QuestionImageData { get; set; }
        public bool IsQueImageAvailable { get; set; }
        public string Option1Text { get; set; }
        public string Option1Image { get; set; }
        public byte[] Option1Data { get; set; }
        public bool IsOption1ImageAvailable { get; set; }
        public string Option2Text { get; set; }
        public string Option2Image { get; set; }
        public byte[] Option2Data { get; set; }
        public bool IsOption2ImageAvailable { get; set; }
        public string Option3Text { get; set; }
        public string Option3Image { get; set; }
        public byte[] Option3Data { get; set; }
        public bool IsOption3ImageAvailable { get; set; }
        public string Option4Text { get; set; }
        public string Option4Image { get; set; }
        public byte[] Option4Data { get; set; }
        public bool IsOption4ImageAvailable { get; set; }
        public int AnswerOption { get; set; }
        public string AnswerText { get; set; }
        public string AnswerImage { get; set; }
        public string QuestionType { get; set; }
        public int TotalQuestions { get; set; }
        public int SolvedQuestions { get; set; }
        public int Round { get; set; }
        public Member Member { get; set; }
        public ContentTitle Topic { get; set; }
        public Language Language { get; set; }
        public decimal Waitage { get; set; }
        public QuestionCategory QuestionCategory { get; set; }
        public DifficultyLevel DifficultyLevel { get; set; }
        public int TimeRequire { get; set; }
        public string Explanation { get; set; }
        public string ExplanationImage { get; set; }
        public byte[] ExplanationData { get; set; }

        public int UserAns { get; set; }
        public bool IsCorrect { get; set; }
        public int TimeTaken { get; set; }
        public async Task<List<ChapterQuestion>> GetRevisionTestResult(string securityKey, long revisionTestId)
        {
            string uri = Setting.apiURI + "Galravo/GetRevisionTestResult?securityKey=" + securityKey + "&revisionTestId=" + revisionTestId;
            return await GetDataAsync(uri);
        }

        public async Task<List<ChapterQuestion>> GetGalravoLevelResult(string securityKey, long userLevelId)
        {
            string uri = Setting.apiURI + "Galravo/GetGalravoLevelResult?securityKey=" + securityKey + "&userLevelId=" + userLevelId;
            return await GetDataAsync(uri);
        }
        public async Task<List<ChapterQuestion>> GetQuestionByRevisionTest(string securityKey, long revisionTestId,long studentId)
        {
            // The ids are formatted as plain numbers, so revisionTestId 12 and studentId 7 produce
            // ...revisionTestId=12&studentId=7.
            string uri = Setting.apiURI + "Galravo/GetQuestionByRevisionTest?securityKey=" + securityKey + "&revisionTestId=" + revisionTestId + "&studentId="+ studentId; 
            return await GetDataAsync(uri);
        }

        /// <summary>
        /// Returns a list even though it asks for one question id, so a caller that wants a single
        /// question must check for an empty list.
        /// </summary>
        public async Task<List<ChapterQuestion>> GetGalravoQuestionById(string securityKey, long questionId)
        {
            string uri = Setting.apiURI + "Galravo/GetQuestionById?securityKey=" + securityKey + "&questionId=" + questionId; 
            return await GetDataAsync(uri);
        }
        public async Task<List<ChapterQuestion>> GetGalravoQuestionByTopicId(string securityKey, long topicId,long memberId)
        {
            string uri = Setting.apiURI + "Galravo/GetQuestionByTopicId?securityKey=" + securityKey + "&topicId=" + topicId + "&memberId="+ memberId;
            return await GetDataAsync(uri);
        }

        /// <summary>
        /// Serializes the argument, including all four option byte arrays and the explanation
        /// bytes, as Base64 strings. A body other than "true" or "false" throws in
        /// Convert.ToBoolean and is logged, and the method returns false.
        /// </summary>
        public async Task<bool> SaveGalravoQuestion(ChapterQuestion question)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize<ChapterQuestion>(question), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(Setting.apiURI + "Galravo/SaveQuestion", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                    {
                        return true;
                    }
                    else return false;
                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Sends the argument with PUT. Failure handling is the same as for SaveGalravoQuestion.
        /// </summary>
        public async Task<bool> UpdateGalravoQuestion(ChapterQuestion question)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize<ChapterQuestion>(question), Encoding.UTF8, "application/json");
                    var response = await client.PutAsync(Setting.apiURI + "Galravo/UpdateQuestion", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                    {
                        return true;
                    }
                    else return false;
                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// A body of exactly "[]" returns the empty list, and any other body is deserialized. An
        /// exception is caught without logging and also returns the empty list.
        /// </summary>
        private async Task<List<ChapterQuestion>> GetDataAsync(string uri)
        {
            List<ChapterQuestion> lstQuestion = new List<ChapterQuestion>();
            string content = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {

                    HttpResponseMessage response = await client.GetAsync(uri);
                    content = await response.Content.ReadAsStringAsync();
                    if (content != "[]")
                    {
                        return JsonSerializer.Deserialize<List<ChapterQuestion>>(content);
                    }
                    else
                        return lstQuestion;
                }
                catch (Exception ex)
                {
                    return lstQuestion;
                }

            }
        }
        /// <summary>
        /// This is a public field, not a property. System.Text.Json skips fields by default, so
        /// this list is neither sent by the write calls nor filled from responses, and each
        /// instance starts with its own empty list.
        /// </summary>
        public List<ChapterQuestion> lstchapterQuestions = new List<ChapterQuestion>();
    }
}

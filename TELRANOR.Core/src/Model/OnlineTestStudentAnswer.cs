/*
 * Represents one student's answer to an online test question, and moves batches of such answers to
 * and from the web API. Save serializes a whole list to JSON, posts it, and reads a bare
 * true/false body as the outcome. The two lookup methods build query-string URLs and share
 * GetDataAsync, which fetches and deserializes a JSON array. Every call opens and disposes its own
 * HttpClient. Failures are logged through ExceptionLog and turned into false or an empty list
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;

namespace TELRANOR.Core.Model
{
  
    public class OnlineTestStudentAnswer
    {
        public string SecurityKey { get; set; }
        public OnlineTestQuestion OnlineTestQuestion { get; set; }
        public int SelectedOption { get; set; }
        public DateTime CreateTime { get; set; }
        public int Marks{ get; set; }
        public Student Student { get; set; }
        public bool isSolved { get; set; }
        public OnlineTest OnlineTest { get; set; }

      
        /// <summary>
        /// The answer list is serialized with default System.Text.Json options, so properties keep
        /// their declared names, such as isSolved. A body that Convert.ToBoolean rejects, for
        /// example "ok", throws FormatException and ends in the catch, which returns false.
        /// </summary>
        public async Task<bool> Save(List<OnlineTestStudentAnswer> lstStudentAnswer)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize<List<OnlineTestStudentAnswer>>(lstStudentAnswer), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(Setting.apiURI + "OnlineTest/SaveStudentAnswer", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
             }
        }
        public async Task<List<OnlineTestStudentAnswer>> GetStudentStatusByTestId(string securityKey, long sectionId, long testId)
        {
            return await GetDataAsync(Setting.apiURI + "OnlineTest/GetStudentStatusByTestId" + "?securityKey=" + securityKey + "&sectionId=" + sectionId + "&testId=" + testId);
        }
        public async Task<List<OnlineTestStudentAnswer>> GetOnlineTestResultByAdmissionId(string securityKey, long admissionId, long testId)
        {
            return await GetDataAsync(Setting.apiURI + "OnlineTest/GetOnlineTestResultByAdmissionId" + "?securityKey=" + securityKey + "&admissionId=" + admissionId + "&testId=" + testId);
        }
        /// <summary>
        /// A body of exactly [] skips deserialization. Any other body is parsed, including an error
        /// page from a non-success status, and a parse failure lands in the catch and yields the
        /// empty list.
        /// </summary>
        private async Task<List<OnlineTestStudentAnswer>> GetDataAsync(string uri)
        {
            List<OnlineTestStudentAnswer> lstStudentAnswer = new List<OnlineTestStudentAnswer>();
            string res = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    res = await response.Content.ReadAsStringAsync();
                    if (res != "[]")
                    {
                        lstStudentAnswer = JsonSerializer.Deserialize<List<OnlineTestStudentAnswer>>(res);
                    }
                    return lstStudentAnswer;
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstStudentAnswer;
                }
            }
        }

    }
   
    

}

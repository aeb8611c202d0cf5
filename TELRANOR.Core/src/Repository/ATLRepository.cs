/*
 * Wraps the remote ATL question service in blocking calls. Each public method builds a URL from
 * Setting.apiURI, runs one private async helper through Task.Run, waits for it, and then reads
 * back the instance field that helper filled. GetDataAsync replaces lstQuestion on every call, so
 * the field holds only the latest fetch. The two save methods clear success first and let their
 * helper set it from the service's boolean reply. Every helper catches its errors and passes them
 * to ExceptionLog, so callers get an empty list, null or false instead of an exception.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;


namespace TELRANOR.Core.Repository
{
    public class ATLRepository
    {
        /// <summary>
        /// Holds the questions from the most recent GET. GetDataAsync assigns a new list rather
        /// than appending, so two fetches on one instance overwrite each other's result.
        /// </summary>
        List<ATLQuestion> lstQuestion = new List<ATLQuestion>();
        Feedback feedback = new Feedback();
        /// <summary>
        /// Result slot for the two save helpers. The public save methods set it to false before
        /// each request.
        /// </summary>
        bool success = true;
        private bool NoRecordFound = false;
        Setting setting = new Setting();
        public List<ATLQuestion> GetQuestionsByAdmissionId(string securityKey,long admissionId)
        {
            // Blocks until GetDataAsync finishes. Task.Run runs the work on the thread pool, so
            // the awaits inside do not need the caller's synchronization context. The list comes
            // back empty when the service answers "[]" or the request fails.
            Task.Run(() => GetDataAsync(Setting.apiURI + "ATL/GetQuestionsByAdmissionId?securityKey=" + securityKey + "&admissionId=" + admissionId)).Wait();
            return lstQuestion;
        }
        public ATLQuestion GetQuestionsById(string securityKey,long questionId)
        {
            Task.Run(() => GetDataAsync(Setting.apiURI + "ATL/GetQuestionsById?securityKey=" + securityKey + "&questionId=" + questionId)).Wait();
            // An empty result or a failed request leaves lstQuestion empty, so null is returned.
            return lstQuestion.Count > 0 ? lstQuestion[0] : null;
        }
        public bool SaveATLQuestionAnswer(ATLQuestion question)
        {
            success = false;
            Task.Run(() => PutATLQuestionDataAsync(Setting.apiURI + "ATL/SaveATLQuestionAnswer", question)).Wait();
            // success is reset before the call. If the request throws, false is returned.
            return success;
        }
        public bool SaveATLQuestion(ATLQuestion question)
        {
            // Cleared here so that a request that throws, which leaves success untouched, reports
            // false.
            success = false;
            Task.Run(() => PostATLQuestionDataAsync(Setting.apiURI + "ATL/SaveATLQuestion", question)).Wait();
            return success;
        }

        private async Task GetDataAsync(string uri)
        {
            // Reset first so that a "[]" reply or an exception leaves an empty list instead of the
            // previous call's questions.
            lstQuestion = new List<ATLQuestion>();
            
            string response = null;
            using var httpClient = new HttpClient();
            try
            {
                var res = await httpClient.GetAsync(uri);
                response = await res.Content.ReadAsStringAsync();
                // An empty JSON array ends the fetch early, and lstQuestion stays as the empty
                // list created above.
                if (response == "[]")
                {
                    NoRecordFound = true;
                    return;
                }
                 // A body that is not a JSON array of questions throws here, is logged below, and
                 // leaves the empty list in place.
                 lstQuestion = JsonSerializer.Deserialize<List<ATLQuestion>>(response); 
            }
            catch (Exception ex)
            {
                // Logs the inner exception when there is one, otherwise the exception itself.
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
        private async Task PostATLQuestionDataAsync(string uri,ATLQuestion question)
        {
            using var httpClient = new HttpClient();
            try
            {
                var Content = new StringContent(JsonSerializer.Serialize(question), Encoding.UTF8, "application/json");
                // The service is expected to answer with the text "true" or "false". Any other
                // body makes Convert.ToBoolean throw, and that is logged with success left
                // false, as SaveATLQuestion set it.
                if (Convert.ToBoolean(await (await httpClient.PostAsync(uri, Content)).Content.ReadAsStringAsync()))
                {
                    success = true;
                }
                else
                    success = false;
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }

        /// <summary>
        /// Handles the request and reply like PostATLQuestionDataAsync. The question is sent by
        /// POST as a JSON body, and the reply text decides success.
        /// </summary>
        private async Task PutATLQuestionDataAsync(string uri, ATLQuestion question)
        {
            using var httpClient = new HttpClient();
            try
            {
                var Content = new StringContent(JsonSerializer.Serialize(question), Encoding.UTF8, "application/json");
                if (Convert.ToBoolean(await (await httpClient.PostAsync(uri, Content)).Content.ReadAsStringAsync()))
                {
                    success = true;
                }
                else
                    success = false;
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
    }
}

/*
 * Reads and writes feedback records through the web API, blocking on each call with Task.Run and
 * Wait. Three getters share GetDataAsync and the instance field lstFeedback, and GetFeedbackById
 * takes the first element of the same array reply. Two save methods send the feedback as JSON and
 * return the success field. Their helpers set it from a true or false reply, or to false after
 * logging a caught error.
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
    public class FeedbackRepository
    {
        List<Feedback> lstFeedback = new List<Feedback>();
        Feedback feedback = new Feedback();
        /// <summary>
        /// Starts true, but both save helpers assign it in each branch and in their catch, so a
        /// save returns the outcome of its own request.
        /// </summary>
        bool success = true;
        Setting setting = new Setting();
        bool NoRecordFound;
        public List<Feedback> GetFeedbackByUser(string securityKey,string role)
        {
            // securityKey and role are appended as given, without URL encoding, so any & or # in
            // them is read as URL syntax.
            Task.Run(() => GetDataAsync(Setting.apiURI + "feedback/GetFeedbackByUser?securityKey=" + securityKey + "&role=" + role)).Wait();
            return lstFeedback;
        }
        public Feedback GetFeedbackById(string securityKey, long feedbackId)
        {
            Task.Run(() => GetDataAsync(Setting.apiURI + "feedback/GetFeedbackById?securityKey=" + securityKey+ "&feedbackId=" + feedbackId)).Wait();
            // Returns null when the reply is "[]" or the request failed.
            return lstFeedback.Count > 0 ? lstFeedback[0] : null;
        }
        public List<Feedback> GetAllFeedback(string securityKey)
        {
            Task.Run(() => GetDataAsync(Setting.apiURI + "feedback/GetAllFeedback?securityKey=" + securityKey)).Wait();
            return lstFeedback;
        }

        public bool SaveFeedbackReply(Feedback feedback)
        {
            // The reply is handled exactly as in SaveFeedback: success is true only when the reply
            // text parses as true.
            Task.Run(() => PutFeedackDataAsync(Setting.apiURI + "feedback/saveFeedbackReply", feedback)).Wait();
            return success;
        }
        public bool SaveFeedback(Feedback feedback)
        {
            Task.Run(() => PostFeedackDataAsync(Setting.apiURI + "feedback/SaveFeedback", feedback)).Wait();
            return success;
        }
        /// <summary>
        /// All three feedback getters share this helper and the one lstFeedback field. The field is
        /// cleared first, so a "[]" reply or a failure leaves it empty.
        /// </summary>
        private async Task GetDataAsync(string uri)
        {
            string result = null;
            lstFeedback = new List<Feedback>();

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // GetAsync returns normally for an error status. The body is still read, and
                    // anything other than a JSON array makes the deserializer throw into the
                    // catch.
                    HttpResponseMessage response = await client.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    // This is an exact compare. "[ ]" with a space skips this branch but still
                    // deserializes to an empty list.
                    if (result == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstFeedback = System.Text.Json.JsonSerializer.Deserialize
                           <List<Feedback>>(result);
                    return;
                }
                catch (Exception ex)
                {
                    // Logs the inner exception if there is one, otherwise the exception itself,
                    // and returns normally so the caller's Wait does not throw.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return;
                }
            }
        }
        private async Task PostFeedackDataAsync(string uri, Feedback feedback)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpContent = new StringContent(System.Text.Json.JsonSerializer.Serialize(feedback), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, httpContent);
                    var result = await response.Content.ReadAsStringAsync();
                    // success becomes true only when the body parses as true. A parse
                    // failure or a thrown request sets it to false.
                    if (Convert.ToBoolean(result))
                        success = true;
                    else success = false;
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        /// <summary>
        /// Same body encoding, reply parsing and error handling as PostFeedackDataAsync; only the
        /// URI passed by its caller differs.
        /// </summary>
        private async Task PutFeedackDataAsync(string uri, Feedback feedback)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpContent = new StringContent(System.Text.Json.JsonSerializer.Serialize(feedback), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(uri, httpContent);
                    var result = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean trims whitespace and ignores case, so a reply of " TRUE "
                    // counts as true and " false" as false.
                    if (Convert.ToBoolean(result))
                        success = true;
                    else success = false;
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

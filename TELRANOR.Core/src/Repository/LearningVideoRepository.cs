/*
 * Fetches a candidate's learning videos from the web API and saves one back, giving callers
 * blocking methods over async HTTP calls. Each public method starts an async helper on the thread
 * pool, waits for it, and then returns the instance field that the helper filled in. A fetch
 * leaves its result in lstVideo and a save leaves its outcome in success, so the field holds the
 * result of the most recent call of that kind. Network and parsing errors are logged, not thrown,
 * so callers see an empty list or false.
 */
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    public class LearningVideoRepository
    {
        /// <summary>
        /// Holds the result of the latest fetch. GetDataAsync replaces it at the start of every
        /// fetch, so a failed or empty fetch returns a new empty list and not the previous videos.
        /// </summary>
        List<LearningVideo> lstVideo = new List<LearningVideo>();
        /// <summary>
        /// Outcome of the latest save. PostLearningVideoDataAsync writes it and SaveLearningVideo
        /// reads it once the wait returns.
        /// </summary>
        bool success = true;
        Setting setting = new Setting();

        bool NoRecordFound;

        public List<Model.LearningVideo> GetLearningVideo(string securityKey, long admissionId)
        {
            // Task.Run with Wait blocks the caller until the fetch finishes. A null securityKey is
            // sent as an empty value, and the key is URL-escaped so characters such as '&' or '='
            // stay inside the query value.
            Task.Run(() => GetDataAsync($"{Setting.apiURI}LearningVideo/GetLearningVideo?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&admissionId={admissionId}")).Wait();
            return lstVideo;
        }

        public bool SaveLearningVideo(LearningVideo learningVideo)
        {
            Task.Run(() => PostLearningVideoDataAsync($"{Setting.apiURI}LearningVideo/SaveLearningVideo", learningVideo)).Wait();
            return success;
        }

        private async Task GetDataAsync(string uri)
        {
            // Reset before the request so an exception or a "[]" reply leaves an empty list for
            // the caller.
            lstVideo = new List<LearningVideo>();
            string stringData = null;
            using (var client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    stringData = await response.Content.ReadAsStringAsync();
                    // Only the exact text "[]" takes this early return. Other empty-array
                    // spellings such as "[ ]" go on to the deserializer, which also gives an empty
                    // list.
                    if (stringData == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstVideo = JsonSerializer.Deserialize<List<Model.LearningVideo>>(stringData);
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so the blocking caller gets the empty list
                    // set above.
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task PostLearningVideoDataAsync(string uri, LearningVideo learningVideo)
        {
            // Starts as false so any exception below leaves the save reported as failed.
            success = false;
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(learningVideo), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // The reply body alone decides the result. Convert.ToBoolean accepts "true" or
                    // "false" in any letter case, and any other text throws FormatException, which
                    // is caught below with success still false.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Serializes the video to JSON the same way as the save, sends it with POST and sets
        /// success from the boolean reply. It does not reset success first, so after an exception
        /// the value from the previous call remains.
        /// </summary>
        private async Task PutLearningVideoDataAsync(string uri, LearningVideo learningVideo)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(learningVideo), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

using TELRANOR.Core.Helper;
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// An issue (type 1) or suggestion (type 2) sent by a student, with an optional photo.
    /// </summary>
    public class Feedback
    {
        public string SecurityKey { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Student Student { get; set; }
        public Status Status { get; set; }
        public long FeedbackTypeId { get; set; }
        public string ImageName { get; set; }
        public byte[] ImageFileData { get; set; }

        /// <summary>
        /// Posts the feedback passed in to feedback/SaveFeedback. It returns true only when the
        /// response body parses as the boolean true.
        /// </summary>
        public async Task<bool> Save(Feedback feedback)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string json = JsonSerializer.Serialize(feedback);
                    var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(Setting.apiURI + "feedback/SaveFeedback", stringContent);
                    string result = await response.Content.ReadAsStringAsync();
                    return Convert.ToBoolean(result);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
    }
}

/*
 * Fetches and posts doubt records over HTTP against paths under Setting.apiURI. The two public
 * getters build a query URL and hand it to GetDataAsync. GetDataAsync returns the deserialized
 * JSON list, or an empty list when the body is exactly "[]" or any exception occurs. Save posts
 * one doubt as JSON and reads the response body as a boolean. Each call opens its own HttpClient,
 * and no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class Doubt
    {
        public long DoubtId { get; set; }
        public string SecurityKey { get; set; }
        public int DoubtNo { get; set; }
        public Student Student { get; set; }
        public SyllabusChapter Chapter { get; set; }
        public DateTime CreateTime { get; set; }
        public string DoubtText { get; set; }

        /// <summary>
        /// Both getters pass a fully built URL to GetDataAsync; only the path and the id parameter
        /// name differ.
        /// </summary>
        public async Task<List<Doubt>> GetDoubtByChapterId(string securityKey, long chapterId)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetDoubtByChapterId?securityKey=" + securityKey + "&chapterId=" + chapterId.ToString());
        }
        public async Task<List<Doubt>> GetDoubtByStudentId(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetDoubtByStudentId?securityKey=" + securityKey + "&studentId=" + studentId.ToString());
        }

        private async Task<List<Doubt>> GetDataAsync(string uri)
        {
            // Returned on both the "[]" path and the failure path, so callers get a non-null empty
            // list when nothing is found or the request fails.
            List<Doubt> lstDoubt = new List<Doubt>();
            string jsonData = null;
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    jsonData = await response.Content.ReadAsStringAsync();
                    // Only the exact text "[]" is short-circuited. "[ ]" or a body ending in a
                    // newline goes to the deserializer, which also yields an empty list, while a
                    // body of "null" deserializes to null and is returned as such.
                    if (jsonData != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Doubt>>(jsonData);
                    }
                    return lstDoubt;
                }
                catch (Exception)
                {
                    // Any failure ends here without logging, unlike Save. That covers a network
                    // error and a body that is not a JSON array of doubts, such as an error page.
                    return lstDoubt;
                }
            }
        }


        /// <summary>
        /// Sends the doubt argument, not this instance, so the instance's own properties do not
        /// reach the request.
        /// </summary>
        public async Task<bool> Save(Doubt doubt)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(doubt), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(Setting.apiURI + "galravo/SaveDoubt", content);
                    // The body must read as true or false, ignoring case and surrounding
                    // whitespace. Any other text, including an empty body, throws FormatException,
                    // which is logged below and yields false.
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    // Fully qualified because the file has no using for TELRANOR.Core.Helper.
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

    }
}

/*
 * Fetches shareable text and image entries from the web API by content id. GetShareContent builds
 * the URL, and GetDataAsync deserializes the JSON array. An exact [] reply, or a logged exception,
 * yields an empty list.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class ShareContent
    {
        public string SecurityKey { get; set; }
        public long ContentId { get; set; }
        public string Content { get; set; }
        public string ImagePath { get; set; }

        public async Task<List<ShareContent>> GetShareContent(string securityKey, long contentId)
        {
            return await GetDataAsync(Setting.apiURI + "user/GetShareContent?securityKey=" + securityKey + "&contentId=" + contentId);
        }

        private async Task<List<ShareContent>> GetDataAsync(string uri)
        {
            var lstShareContent = new List<ShareContent>();
            string apiResponse = null;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    // Default System.Text.Json options are used, so reply property names must
                    // match ContentId, Content and ImagePath exactly, case included.
                    if (apiResponse != "[]")
                    {
                        return System.Text.Json.JsonSerializer.Deserialize<List<ShareContent>>(apiResponse);
                    }
                    return lstShareContent;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstShareContent;
                }
            }
        }
    }
}

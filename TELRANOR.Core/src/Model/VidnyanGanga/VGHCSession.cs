/*
 * Session model with one call that lists every VGHC session from the web API. GetHCSession builds
 * the URL, and GetDataAsync fetches it and parses the body as a JSON array, returning an empty
 * list for a "[]" body or any failure, without logging.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.VidnyanGanga
{
    public class VGHCSession
    {
        public string SecurityKey { get; set; }
        public long SessionId { get; set; }
        public string SessionName { get; set; }
        public string ExpertName { get; set; }
        /// <summary>
        /// Held as text, so the JSON value must be a string and is kept as sent; a JSON number here
        /// would make the whole list parse throw and yield an empty list.
        /// </summary>
        public string CreateDate { get; set; }
        public string Link { get; set; }

        public async Task<List<VGHCSession>> GetHCSession()
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetHCSession");
        }

        private async Task<List<VGHCSession>> GetDataAsync(string uri)
        {
            List<VGHCSession> lstSession = new List<VGHCSession>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<List<VGHCSession>>(result);
                    }
                    else
                    {
                        return lstSession;
                    }
                }
                catch (Exception e)
                {
                    return lstSession;
                }
            }
        }
    }
}

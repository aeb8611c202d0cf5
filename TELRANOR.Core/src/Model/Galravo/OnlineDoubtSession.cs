/*
 * Loads the list of online doubt sessions for a security key. GetOnlineSession builds the query
 * URL, and GetDataAsync performs the GET and deserializes the body into session objects.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class OnlineDoubtSession
    {
        public long SessionId { get; set; }
        public int SessionNo { get; set; }
        public DateTime SessionTime { get; set; }
        public SyllabusChapter Chapter { get; set; }
        public string TeacherName { get; set; }
        public string Link { get; set; }

        public async Task<List<OnlineDoubtSession>> GetOnlineSession(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetOnlineSession?securityKey=" + securityKey);
        }


        private async Task<List<OnlineDoubtSession>> GetDataAsync(string uri)
        {
            // Shared by the "[]" and failure paths, so the caller receives an empty, non-null list
            // instead of an exception.
            List<OnlineDoubtSession> lstOnlineDoubtSession = new List<OnlineDoubtSession>();
            string jsonData = null;
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    jsonData = await response.Content.ReadAsStringAsync();
                    if (jsonData != "[]")
                    {
                        return JsonSerializer.Deserialize<List<OnlineDoubtSession>>(jsonData);
                    }
                    return lstOnlineDoubtSession;
                }
                catch (Exception)
                {
                    // Failures are swallowed without logging, so a network error and a result with
                    // no sessions look the same to the caller.
                    return lstOnlineDoubtSession;
                }
            }
        }

    }
}

/*
 * Represents a competition subject and loads the subject list from the API. GetGMSubject appends
 * the security key to the GetGMSubject endpoint, and GetDataAsync performs the GET. It returns the
 * deserialized list, or an empty one when the body is "[]" or any step throws, logging the error
 * in the latter case.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model.Competition
{
    public class CompetitionSubject
    {
        public string SecurityKey { get; set; }
        public long SubjectId { get; set; }
        public string SubjectName { get; set; }

        public async Task<List<CompetitionSubject>> GetGMSubject(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetGMSubject?" + "securityKey=" + securityKey);
        }

        private async Task<List<CompetitionSubject>> GetDataAsync(string uri)
        {
            List<CompetitionSubject> lstSubject = new List<CompetitionSubject>();
            string content = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpResponse = await httpClient.GetAsync(uri);
                    content = await httpResponse.Content.ReadAsStringAsync();
                    // A body of "null" passes this test and deserializes to null rather than to an
                    // empty list.
                    if (content != "[]")
                        return JsonSerializer.Deserialize<List<CompetitionSubject>>(content);
                    else
                        return lstSubject;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstSubject;
                }
            }
        }
    }
}

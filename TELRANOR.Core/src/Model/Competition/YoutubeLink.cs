/*
 * YoutubeLink holds a link id and link text, and loads the links for one competition from the
 * remote API. GetCompetitionLink sends only the competition id, with no security key. GetDataAsync
 * returns the deserialized JSON array, or an empty list when the body is exactly "[]" or a call
 * fails.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class YoutubeLink
    {
        public string SecurityKey { get; set; } 
        public long LinkId { get; set; }
        public string Link { get; set; }

        public async Task<List<YoutubeLink>> GetCompetitionLink(long competitionId)
        {
            // The competition id is the only query parameter.
            return await GetDataAsync(Setting.apiURI + "Competition/GetCompetitionLink?competitionId=" + competitionId);
        }
        private async Task<List<YoutubeLink>> GetDataAsync(string uri)
        {
            List<YoutubeLink> lstYoutubeLink = new List<YoutubeLink>();
            string result = null;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await _httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    // Only the exact text "[]" is treated as empty. Any other body is deserialized
                    // as a JSON array of YoutubeLink, and parse or network failures fall to the
                    // catch, which logs and returns the empty list.
                    if ((result != "[]"))
                    {   
                        return JsonSerializer.Deserialize<List<YoutubeLink>>(result);
                    }
                    else
                        return lstYoutubeLink;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstYoutubeLink;
                }
            }
        }
    }
}

/*
 * Loads the learning media of one board from the web API. GetLearningMedium appends the security
 * key and board id to Setting.apiURI and passes the URL to GetDataAsync. GetDataAsync fetches it
 * with a new HttpClient and deserializes the body into a list. An exact "[]" reply gives an empty
 * list. Any exception, from the request or from parsing, is logged through ExceptionLog and also
 * gives an empty list.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Learning medium lookup of a board, loaded from Institute/GetLearningMedium and referenced by
    /// id from students, divisions and chapters.
    /// </summary>
    public class LearningMedium
    {
        public long LearningMediumId { get; set; }
        public string LearningMediumName { get; set; }

        /// <summary>
        /// Medium ids as the pages switch on them: 1 and 4 show English text, 2 and 3 Marathi text.
        /// </summary>
        public enum LearningMediumTypes
        {
            English = 1,
            Marathi = 2,
            Hindi = 3,
            Gujarati = 4
        }

        public async Task<List<LearningMedium>> GetLearningMedium(string securityKey, long boardId)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/GetLearningMedium?securityKey=" + securityKey + "&boardId=" + boardId);
        }
        private async Task<List<LearningMedium>> GetDataAsync(string uri)
        {
            List<LearningMedium> lstLearningMedium = new List<LearningMedium>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri);
                    result = await httpResponseMessage.Content.ReadAsStringAsync();
                    // Only the exact text "[]" takes the else branch. Other bodies, including an
                    // error page sent with a failed status, go to Deserialize, where bad JSON
                    // throws into the catch.
                    if (result != "[]")
                    {
                        // Keys are matched case-sensitively to LearningMediumId and
                        // LearningMediumName. A body of "null" returns null.
                        lstLearningMedium = JsonSerializer.Deserialize<List<LearningMedium>>(result);
                        return lstLearningMedium;
                    }
                    else
                    {
                        return lstLearningMedium;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstLearningMedium;
                }
            }
        }
    }
}

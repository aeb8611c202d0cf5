/*
 * Fetches the word-of-the-day entries for a date and language from the remote Dictionary service.
 * The caller blocks on GetDataAsync, run through Task.Run, and receives the list it stored in
 * lstWords.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;


namespace TELRANOR.Core.Repository
{
    public class DictionaryRepository
    {
        List<DictionaryWord> lstWords = new List<DictionaryWord>();
        bool success = true;
        private bool NoRecordFound = false;
        Setting setting = new Setting();
        public List<DictionaryWord> GetWordOfTheDay(string securityKey, string date,int language)
        {
            // Returns a list rather than a single word. It is empty when the service answers "[]"
            // or the request fails, and null only if the body deserializes to null.
            Task.Run(() => GetDataAsync(Setting.apiURI + "Dictionary/GetWordOfTheDay?securityKey=" + securityKey + "&date=" + date + "&language=" + language)).Wait();
            return lstWords;
        }

        private async Task GetDataAsync(string uri)
        {
            // Reset first so that errors and empty replies leave an empty list rather than the
            // last result.
            lstWords = new List<DictionaryWord>();
            string response = null;
            using var httpClient = new HttpClient();
            try {
                var res = await httpClient.GetAsync(uri);
                response = await res.Content.ReadAsStringAsync();
                if (response == "[]")
                {
                    NoRecordFound = true;
                    return;
                }
                // A body that is not a JSON array of words throws here and is logged below,
                // keeping the empty list.
                lstWords = JsonSerializer.Deserialize<List<DictionaryWord>>(response);
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
        
    }
}

/*
 * Fetches study content from the remote content service: title lists, single content items, the
 * daily brain tonic and the day's quote. Each public method builds a GET URL from Setting.apiURI,
 * blocks on one of four private helpers run through Task.Run, and then reads the list that helper
 * stored. Those lists are static, so every ContentRepository instance shares them, and each holds
 * only the latest fetch of its kind. The single-item methods return the first element or null. The
 * helpers reset their list before the request and log any failure through ExceptionLog instead of
 * throwing.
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
    public class ContentRepository
    {
        /// <summary>
        /// Static, like the other result lists below, so a fetch on any instance replaces it for
        /// all instances.
        /// </summary>
        static List<DailyBrainTonic> lstDBT= new List<DailyBrainTonic>();
        private static List<ContentTitle> lstTitles = new List<ContentTitle>();
        private static ContentTitle contentTitle = new ContentTitle();
        private static List<Content> lstContent = new List<Content>();
        private static List<Quote> lstQuote = new List<Quote>();
        private static Content content = new Content();
        bool success = true;
        private long memberId;
        private bool NoRecordFound = false;
        Setting setting = new Setting();
        public List<ContentTitle> GetChildTitles(long parentId)
        {
            // Sends only parentId, with no security key. Like GetContentTitlesBySubject, it
            // returns the static list, which is empty after a "[]" reply or a failure.
            Task.Run(() => GetContentTitleDataAsync(Setting.apiURI + "content/GetChildTitles?parentId=" + parentId)).Wait();
            return lstTitles;
        }
        public List<ContentTitle> GetContentTitlesBySubject(string securityKey,long parentId)
        {
            // The parentId argument is sent as the subjectId query parameter.
            Task.Run(() => GetContentTitleDataAsync(Setting.apiURI + "content/GetContentTitlesBySubject?securityKey=" + securityKey + "&subjectId=" + parentId)).Wait();
            return lstTitles;
        }
        public Content GetContentById(string securityKey,long titleId,long candidateId)
        {
            Task.Run(() => GetContentDataAsync(Setting.apiURI + "content/GetContentById?securityKey=" + securityKey + "&titleId=" + titleId + "&candidateId=" + candidateId)).Wait();
            // The null check covers a reply body that deserializes to null, such as the JSON
            // literal null. An empty list also yields null.
            if (lstContent != null && lstContent.Count > 0)
            {
                return lstContent[0];
            }
            else
                return null;
        }
        public Content GetDayInHistory(string securityKey,string date, int languageId)
        {
            // The date string is passed unchanged as the dtdate parameter. GetTopicOfTheDay sends
            // it as date instead and also adds type.
            Task.Run(() => GetContentDataAsync(Setting.apiURI + "content/GetDayInHistory?securityKey=" + securityKey + "&dtdate=" + date + "&languageId=" + languageId)).Wait();
            if (lstContent != null && lstContent.Count > 0)
            {
                return lstContent[0];
            }
            else
                return null;
        }
        public Content GetTopicOfTheDay(string securityKey, string date,int languageId,string type)
        {
            Task.Run(() => GetContentDataAsync(Setting.apiURI + "content/GetTopicOfTheDay?securityKey=" + securityKey + "&date=" + date + "&languageId=" + languageId + "&type=" + type)).Wait();
            if (lstContent != null && lstContent.Count > 0)
            {
                return lstContent[0];
            }
            else
                return null;
        }
        public DailyBrainTonic  GetDBT (string securityKey, string date, int languageId)
        {
           
            // Only this getter adds its own catch. An exception that comes out of Wait arrives
            // wrapped in an AggregateException; it is logged whole and null is returned.
            try
            {
                Task.Run(() => GetDBTDataAsync(Setting.apiURI + "content/GetDBT?securityKey=" + securityKey + "&dtdate=" + date + "&languageId=" + languageId)).Wait();
                if (lstDBT != null && lstDBT.Count > 0)
                {
                    return lstDBT[0];
                }
                else
                    return null;
            }
            catch(Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.ToString());
                return null;
            }
        }
        public Quote GetTodayQuote( string securityKey,string date,int languageId)
        {
            Task.Run(() => GetQuoteDataAsync(Setting.apiURI + "content/GetTodayQuote?securityKey=" + securityKey + "&dtdate=" + date + "&languageId=" + languageId)).Wait();
            if (lstQuote != null && lstQuote.Count > 0)
            {
                return lstQuote[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Serves both title methods. A "[]" reply returns early, leaving lstTitles as the empty
        /// list created below.
        /// </summary>
        private async Task GetContentTitleDataAsync(string uri)
        {
            string response = null;
            // Assigned before the request so that a failed call cannot leave the previous titles
            // in place.
            lstTitles = new List<ContentTitle>();
            using var httpClient = new HttpClient();
            try {
                var res = await httpClient.GetAsync(uri);
                response = await res.Content.ReadAsStringAsync();
                if (response == "[]")
                {
                    NoRecordFound = true;
                    return;
                }
                // A body that is not a JSON array of titles throws JsonException here, is logged,
                // and leaves the empty list.
                lstTitles = JsonSerializer.Deserialize<List<ContentTitle>>(response);
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }

        /// <summary>
        /// Follows the same pattern for daily brain tonic entries, of which GetDBT reads only the
        /// first.
        /// </summary>
        private async Task GetDBTDataAsync(string uri)
        {
            
            string response = null;
            lstDBT = new List<DailyBrainTonic>();
            using var httpClient = new HttpClient();
            try
            {
                var res = await httpClient.GetAsync(uri);
                response = await res.Content.ReadAsStringAsync();
                if (response == "[]")
                {
                    NoRecordFound = true;
                    return;
                }
                lstDBT = JsonSerializer.Deserialize<List<DailyBrainTonic>>(response);
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }

        private async Task GetQuoteDataAsync(string uri)
        {

            // Reset first so that a failed or empty fetch makes GetTodayQuote return null rather
            // than an earlier quote.
            lstQuote = new List<Quote>();
            string response = null;
            using var httpClient = new HttpClient();
            try
            {
                var res = await httpClient.GetAsync(uri);
                response = await res.Content.ReadAsStringAsync();
                if (response == "[]")
                {
                    NoRecordFound = true;
                    return;
                }
                lstQuote = JsonSerializer.Deserialize<List<Quote>>(response);
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }

        /// <summary>
        /// Serves GetContentById, GetDayInHistory and GetTopicOfTheDay. Because lstContent is
        /// static, each of them reads back whatever this helper stored last.
        /// </summary>
        private async Task GetContentDataAsync(string uri)
        {
            lstContent = new List<Content>();
            string response = null;
            using var httpClient = new HttpClient();
            try
            {
                var res = await httpClient.GetAsync(uri);
                response = await res.Content.ReadAsStringAsync();
                if (response == "[]")
                {
                    NoRecordFound = true;
                    return;
                }
                lstContent =  JsonSerializer.Deserialize<List<Content>>(response);
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
            }
        }
    }
}

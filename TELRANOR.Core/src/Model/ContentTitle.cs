/*
 * Holds a content title record with review dates, free and category flags, flags for needed image,
 * audio, video and map, language and cover image. It has one read call: GetGalravoChapterwiseTopic
 * builds the Galravo URL for a chapter and hands it to GetDataAsync, which runs the GET and parses
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class ContentTitle
    {
        public string SecurityKey { get; set; }
        public long ContentTitleId { get; set; }      
        public string TitleName { get; set; }
      
        public string Keyword { get; set; }
        public long MemberId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public DateTime ReviewDate { get; set; }
        public string Remark { get; set; }
        public bool IsFree { get; set; }
        public bool IsCategory { get; set; }
        public DateTime DayInHistoryDate { get; set; }
        public bool isImageNeeded { get; set; }
        public bool isAudioNeeded { get; set; }
        public bool isVideoNeeded { get; set; }
        public bool isMapNeeded { get; set; }
        public Language Language { get; set; }
        public string CoverImage { get; set; }
        public string ContentStatus { get; set; }

        public async Task<List<ContentTitle>> GetGalravoChapterwiseTopic(string securityKey, long chapterId)
        {
            string uri = Setting.apiURI + "Galravo/GetChapterwiseTopic?securityKey=" + securityKey + "&chapterId=" + chapterId;
            return await GetDataAsync(uri);
        }
        /// <summary>
        /// A body of exactly "[]" returns the empty list without parsing, and any other body is
        /// deserialized. A network or JSON error is caught without logging and also returns the
        /// empty list.
        /// </summary>
        private async Task<List<ContentTitle>> GetDataAsync(string uri)
        {
            List<ContentTitle> lstTopic = new List<ContentTitle>();
            string content = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {

                    HttpResponseMessage response = await client.GetAsync(uri);
                    content = await response.Content.ReadAsStringAsync();
                    if (content != "[]")
                    {
                        return JsonSerializer.Deserialize<List<ContentTitle>>(content);
                    }
                    else
                        return lstTopic;
                }
                catch (Exception ex)
                {
                    return lstTopic;
                }

            }
        }
    }
}

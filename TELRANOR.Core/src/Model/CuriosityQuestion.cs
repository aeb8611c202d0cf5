/*
 * Holds a curiosity question record with one read call that returns the server's reply as plain
 * text, not as a parsed object. GetCuriosityQuestionById builds the Content URL, and GetDataAsync
 * fetches the body and unwraps it when it is a JSON string.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class CuriosityQuestion
    {
        public string SecurityKey { get; set; }
        public long QuestionId { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        public long MemberId { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsActive { get; set; }
        public Language Language { get; set; }
        public DateTime ModifyDate { get; set; }
        public string ContentStatus { get; set; }

        public async Task<string> GetCuriosityQuestionById(string securityKey, long questionId)
        {
            string uri = Setting.apiURI + "Content/GetCuriosityQuestionById?securityKey=" + securityKey + "&questionId=" + questionId;
            return await GetDataAsync(uri);
        }

        /// <summary>
        /// Any failure, including invalid JSON between the outer quotes, returns "". Example: the
        /// body "Why?\nSo", quotes included, comes back as Why? and So on two lines, while a body
        /// such as {"a":1} is returned unchanged.
        /// </summary>
        private async Task<string> GetDataAsync(string uri)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    string content = await response.Content.ReadAsStringAsync();
                    // Reads a JSON string response as its text, removing the surrounding quotes
                    // and turning escape sequences such as \" or \n into their characters.
                    if (content.Length >= 2 && content[0] == '"' && content[content.Length - 1] == '"')
                    {
                        content = JsonSerializer.Deserialize<string>(content);
                    }
                    return content;
                }
                catch (Exception)
                {

                    return "";
                }
            }
        }
    }
}

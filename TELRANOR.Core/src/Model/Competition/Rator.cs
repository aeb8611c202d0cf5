/*
 * Rator fetches a rating count for a student by sending a GET with the key and student id, and
 * returns the body parsed as an int. Any failure, including a body that is not a plain integer, is
 * logged and reported as 0. So a real count of zero and an error look the same.
 */
using TELRANOR.Core.Helper;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class Rator
    {
        public async Task<int> GetRatingCountByStudent(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetRatingCountByStudent?securityKey=" + securityKey + "&studentId=" + studentId);
        }
        private async Task<int> GetDataAsync(string uri)
        {
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await _httpClient.GetAsync(uri);
                    string result = await response.Content.ReadAsStringAsync();
                    // A body of "12" gives 12. A body of "12.5", "" or a JSON object throws
                    // FormatException, and a value beyond int range throws OverflowException; both
                    // are caught and return 0.
                    return Convert.ToInt32(result);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return 0;
                }
            }
        }
    }
}

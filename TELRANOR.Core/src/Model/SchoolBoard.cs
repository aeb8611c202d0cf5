/*
 * Represents an education board by id and name, and fetches the board list from Institute/GetBoard
 * through the private GetDataAsync. That method reads the reply as a JSON array and returns an
 * empty list for "[]" or for any failure.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class SchoolBoard
    {
        public long BoardId { get; set; }
        public string BoardName { get; set; }

        public async Task<List<SchoolBoard>> GetBoard(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/GetBoard?securityKey=" + securityKey);
        }
        private async Task<List<SchoolBoard>> GetDataAsync(string uri)
        {
            List<SchoolBoard> lstSchoolBoard = new List<SchoolBoard>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri);
                    result = await httpResponseMessage.Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        lstSchoolBoard = JsonSerializer.Deserialize<List<SchoolBoard>>(result);
                        return lstSchoolBoard;
                    }
                    else
                    {
                        return lstSchoolBoard;
                    }
                }
                catch (Exception)
                {
                    // Unlike School's loader, this catch drops the exception without logging, so a
                    // failed fetch looks the same to callers as an empty board list.
                    return lstSchoolBoard;
                }
            }

        }
    }
}

/*
 * ParticipantGroup holds a group id and name, and fetches the full list of groups from the remote
 * API. GetAllProjectGroup passes the URL to GetDataAsync. That method returns an empty list for a
 * body of exactly "[]" or after logging any exception, and otherwise deserializes the JSON array.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class ParticipantGroup
    {
        private Boolean NoRecordFound;
        public string SecurityKey { get; set; }
        public long GroupId { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// The endpoint called is GetAllParticipantGroup, and only the security key is sent.
        /// </summary>
        public async Task<List<ParticipantGroup>> GetAllProjectGroup(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetAllParticipantGroup?securityKey=" + securityKey);
        }
        private async Task<List<ParticipantGroup>> GetDataAsync(string uri)
        {
            List<ParticipantGroup> lstGroup = new List<ParticipantGroup>();
            string result = null;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await _httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();

                    if ((result == "[]"))
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        // Default options match property names case-sensitively, so the JSON must
                        // use "GroupId" and "GroupName" for these properties to be filled.
                        lstGroup = JsonSerializer.Deserialize<List<ParticipantGroup>>(result);
                    }
                    return lstGroup;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstGroup;
                }
            }
        }
    }
}

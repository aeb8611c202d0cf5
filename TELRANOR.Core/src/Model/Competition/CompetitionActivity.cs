/*
 * Holds one competition activity as returned by the API, with event details and a list of
 * CompetitionMenu entries, and fetches such activities for a security key. GetCompetitionActivity
 * builds the query URL, and GetDataAsync performs the GET and deserializes the body with default
 * JsonSerializer options. JSON property names must therefore match these property names exactly,
 * including case.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class CompetitionActivity
    {
        public string SecurityKey { get; set; }
        public long CompetitionId { get; set; }
        public long ServiceId { get; set; }
        public string CompetitionKey { get; set; }

        public string CompetitionName { get; set; }

        public string ImageName { get; set; }
        public string RulesURL { get; set; }
        public string OrganizerURL { get; set; }

        public DateTime EventDate { get; set; }
        public string GuestName { get; set; }
        public string Designation { get; set; }
        public string BannerFile { get; set; }
        public string Subject { get; set; }

        /// <summary>
        /// Filled from the nested array of each activity in the response; it stays null when the
        /// JSON omits it.
        /// </summary>
        public List<CompetitionMenu> lstMenu { get; set; }
      
        #region Methods



        /// <summary>
        /// Method to get competition activity 
        /// </summary>
        /// <param name="securityKey"></param>
        /// <returns></returns>
        public async Task<List<CompetitionActivity>> GetCompetitionActivity(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetCompetitionActivity?" + "securityKey=" + securityKey);
        }
      
        #endregion


        private async Task<List<CompetitionActivity>> GetDataAsync(string uri)
        {
            List<CompetitionActivity> lstProject = new List<CompetitionActivity>();
            string content = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpResponse = await httpClient.GetAsync(uri);
                    content = await httpResponse.Content.ReadAsStringAsync();
                    // The status code is not checked. An error reply whose body is not a JSON
                    // array throws JsonException, which is logged and yields the empty list
                    // created above.
                    if (content != "[]")
                        lstProject = JsonSerializer.Deserialize<List<CompetitionActivity>>(content);

                    return lstProject;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstProject;
                }
            }
        }
    }
}

/*
 * Fetches the science exhibition participant roles from the web API as a list of Expert objects,
 * each carrying member, school and Role data. GetSEParticipantRole builds the URL and hands it to
 * GetDataAsync, which performs the GET, treats a reply of exactly [] as no rows, and logs any
 * exception and returns an empty list.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.ScienceExhibition
{
    public class Expert
    {
        public string SecurityKey { get; set; }
        public long ExpertId { get; set; }
        public Member Member { get; set; }
        public string SchoolName { get; set; }
        public string SchoolPincode { get; set; }              
        public Role Role { get; set; } 
        
        #region Get
        /// <summary>
        /// The security key travels in the query string; this instance's own properties are neither
        /// read nor changed.
        /// </summary>
        public async Task<List<Expert>> GetSEParticipantRole(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetSEParticipantRole?securityKey=" + securityKey);
        }
        #endregion

        /// <summary>
        /// Common method to fetch data asynchronously
        /// </summary>
        /// <param name="uri">Url of api</param>
        /// <returns></returns>
        private async Task<List<Expert>> GetDataAsync(string uri)
        {
            // Created before the try so the same empty list serves both the [] reply and the
            // failure path.
            List<Expert> lstExpert = new List<Expert>();

            string data = null;
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(uri);

                    data = await response.Content.ReadAsStringAsync();

                    if (data != "[]")
                    {
                        // Deserialize then store object in list of type Expert
                        return JsonSerializer.Deserialize<List<Expert>>(data);
                    }
                    else
                    {
                        return lstExpert;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return lstExpert;
            }
        }
    }
}

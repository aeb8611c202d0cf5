/*
 * Loads the list of project groups, each a GroupId and GroupName pair, from the web API under the
 * ScienceExhibition or VidnyanGanga route group. Both public methods hand a URL to GetDataAsync,
 * which performs the GET and returns the parsed list, or an empty list when the reply is [] or the
 * call throws.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.ScienceExhibition
{
    public class ProjectGroup
    {
        private bool NoRecordFound;
        public string SecurityKey { get; set; }
        public long GroupId { get; set; }
        public string GroupName { get; set; }

        #region Get
        public async Task<List<ProjectGroup>> GetAllProjectGroup()
        {
            // Sends no security key, unlike the VidnyanGanga variant below.
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetAllProjectGroup");
        }

        public async Task<List<ProjectGroup>> GetVGAllProjectGroup(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetAllProjectGroup?securityKey=" + securityKey);
        }
        #endregion

        /// <summary>
        /// Common method to fetch data asynchronously
        /// </summary>
        /// <param name="uri">Url of api</param>
        /// <returns></returns>
        private async Task<List<ProjectGroup>> GetDataAsync(string uri)
        {
            List<ProjectGroup> lstGroup = new List<ProjectGroup>();
            string data = null;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(uri);

                    data = await response.Content.ReadAsStringAsync();

                    // The result is assigned to the list and returned once after this branch; the
                    // [] case leaves the empty list created above in place.
                    if (data == "[]")
                        NoRecordFound = true;
                    else
                        lstGroup = JsonSerializer.Deserialize<List<ProjectGroup>>(data);

                    return lstGroup;
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                // Logs the inner exception when present, else the outer one, and returns whatever
                // lstGroup holds, which is the empty list unless deserialization had already
                // succeeded.
                return lstGroup;
            }
        }
    }
}

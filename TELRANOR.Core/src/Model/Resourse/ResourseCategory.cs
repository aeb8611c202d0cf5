/*
 * Retrieves resource category lists from two endpoints under Setting.apiURI, neither of which
 * takes parameters. Both public methods route through GetDataAsync. It returns the deserialized
 * list, or an empty list when the body is exactly "[]", or an empty list after logging any
 * exception.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Resourse
{
    public class ResourseCategory
    {

        /// <summary>
        /// Carried as a property, but neither request URL includes it.
        /// </summary>
        public string SecurityKey { get; set; }
        public long CategoryId { get; set; }
        public string CategoryName { get; set; }

        public async Task<List<ResourseCategory>> GetResourseCategory()
        {
            return await GetDataAsync(Setting.apiURI + "Resourse/GetResourseCategory");
        }
        public async Task<List<ResourseCategory>> GetALVANEXResourseCategory()
        {
            return await GetDataAsync(Setting.apiURI + "Resourse/GetALVANEXResourseCategory");
        }

        private async Task<List<ResourseCategory>> GetDataAsync(string uri)
        {
            List<ResourseCategory> lstCategory = new List<ResourseCategory>();
            string jsonData = null;
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    jsonData = await response.Content.ReadAsStringAsync();
                    if (jsonData != "[]")
                    {
                        return JsonSerializer.Deserialize<List<ResourseCategory>>(jsonData);
                    }
                    return lstCategory;
                }
                catch (Exception ex)
                {
                    // Logs the inner exception's text when there is one, else the exception's own,
                    // then falls back to the empty list so callers never see the error.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstCategory;
                }
            }
        }

    }
}

/*
 * Fetches resource content items for a category, in a keyed and an unkeyed variant, through one
 * private loader. GetDataAsync sends the GET and returns the deserialized list. It returns an
 * empty list for a body of exactly "[]", and on any exception it logs the error and returns an
 * empty list. Each item's ResourseCategory is filled only when the JSON holds a matching nested
 * object.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Resourse
{
    /// <summary>
    /// Resource items by category; the ALVANEX call sends no security key.
    /// </summary>
    public class ResourseContent
    {
        public string SecurityKey { get; set; }
        public long ContentId { get; set; }
        public string ContentName { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Deserialized as a nested object. Property names must match the JSON case exactly under
        /// the System.Text.Json defaults used here.
        /// </summary>
        public ResourseCategory ResourseCategory { get; set; }

        public async Task<List<ResourseContent>> GetALVANEXResourseByCategoryId(long categoryId)
        {
            return await GetDataAsync(Setting.apiURI + "Resourse/GetALVANEXResourseByCategoryId?categoryId=" + categoryId.ToString());
        }

        public async Task<List<ResourseContent>> GetResourseByCategoryId(string securityKey, long categoryId)
        {
            return await GetDataAsync(Setting.apiURI + "Resourse/GetResourseByCategoryId?securityKey=" + securityKey + "&categoryId="+categoryId.ToString());
        }

        private async Task<List<ResourseContent>> GetDataAsync(string uri)
        {
            List<ResourseContent> lstContent = new List<ResourseContent>();
            string jsonData = null;
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    jsonData = await response.Content.ReadAsStringAsync();
                    // An exact "[]" skips deserialization. Any other body, including a
                    // whitespace-padded empty array, is parsed, and a malformed one lands in the
                    // catch.
                    if (jsonData != "[]")
                    {
                        return JsonSerializer.Deserialize<List<ResourseContent>>(jsonData);
                    }
                    return lstContent;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstContent;
                }
            }
        }

    }
}

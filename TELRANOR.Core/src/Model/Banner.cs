/*
 * Loads marketing banners from the Marketing/GetBanners endpoint: GetBanners builds the query from
 * the security key, and GetDataAsync requests it and turns the JSON array into Banner objects.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class Banner
    {
        public Int64 BannerId { get; set; }
        public string BannerTitle { get; set; }
        public string ImageName { get; set; }
        public bool IsPublish { get; set; }
        public DateTime CreateTime { get; set; }
        public string ActionKey { get; set; }

        public async Task<List<Banner>> GetBanners(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Marketing/GetBanners?securityKey=" + securityKey);
        }

        private async Task<List<Banner>> GetDataAsync(string uri)
        {
            List<Banner> lstBanner = new List<Banner>();
            string strResponse = null;
            // A new HttpClient is created for each call and disposed when the using block ends.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    // Exactly [] returns the empty list without parsing; any other body, including
                    // one from an error status, goes to Deserialize.
                    if (strResponse != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Banner>>(strResponse);
                    }
                    else
                    {
                        return lstBanner;
                    }
                }
                catch (Exception)
                {
                    // Any failure, whether network or parse, ends here without logging, so the
                    // caller sees the same empty list as when there are no banners.
                    return lstBanner;
                }
            }
        }
    }
}

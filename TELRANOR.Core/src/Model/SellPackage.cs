/*
 * Holds a sellable package with its prices, image and services, and loads a student's packages
 * from the web API. GetPackages hands back GetDataAsync's task without awaiting it.
 * GetPackageBanners uses no network and builds a fixed list.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class SellPackage
    {
        public string SecurityKey { get; set; }
        public long PackageId { get; set; }
        public string PackageName { get; set; }
        public decimal MRP { get; set; }
        public decimal OfferPrice { get; set; }
        public string ImageName { get; set; }
        /// <summary>
        /// Filled from the API reply. The JSON name must be lstServices exactly, since
        /// deserialization uses default, case-sensitive options.
        /// </summary>
        public List<EduService> lstServices { get; set; }

        public Task<List<SellPackage>> GetPackages(string securityKey, long studentId)
        {
            return GetDataAsync(Setting.apiURI + "Product/GetPackages?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        /// <summary>
        /// Returns three new SellPackage objects whose only set member is ImageName. The names are
        /// promotionURI followed by package2.jpg, package3.jpg and package4.jpg, in that order.
        /// </summary>
        public List<SellPackage> GetPackageBanners()
        {
            var lstBanner = new List<SellPackage>();

            var banner = new SellPackage();
            banner.ImageName = Setting.promotionURI + "package2.jpg";
            lstBanner.Add(banner);

            banner = new SellPackage();
            banner.ImageName = Setting.promotionURI + "package3.jpg";
            lstBanner.Add(banner);

            banner = new SellPackage();
            banner.ImageName = Setting.promotionURI + "package4.jpg";
            lstBanner.Add(banner);

            return lstBanner;
        }

        private async Task<List<SellPackage>> GetDataAsync(string uri)
        {
            var lstPackage = new List<SellPackage>();
            string apiResponse = null;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    // An exact [] reply keeps the empty list made above, and any other body
                    // replaces it. An exception returns the empty list unchanged.
                    if (apiResponse != "[]")
                    {
                        lstPackage = JsonSerializer.Deserialize<List<SellPackage>>(apiResponse);
                    }
                    return lstPackage;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstPackage;
                }
            }
        }
    }
}

using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// GD coin balance of a member, or one coin transaction of the member's statement.
    /// </summary>
    public class GDCoin
    {
        public decimal GDCoinQty { get; set; }
        public DateTime CreateTime { get; set; }
        public string StatusName { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when no row comes back, because GetDataAsync turns
        /// both "[]" and any failure into an empty list.
        /// </summary>
        public async Task<GDCoin> GetGDCoinBalance(string securityKey)
        {
            List<GDCoin> lstGDCoin = await GetDataAsync(Setting.apiURI + "user/GetGDCoinBalance?securityKey=" + securityKey);
            return lstGDCoin[0];
        }

        public async Task<List<GDCoin>> GetGDCoinTranByMemberId(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "user/GetGDCoinTranByMemberId?securityKey=" + securityKey);
        }

        private async Task<List<GDCoin>> GetDataAsync(string uri)
        {
            List<GDCoin> lstGDCoin = new List<GDCoin>();
            string s = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (s != "[]")
                        lstGDCoin = JsonSerializer.Deserialize<List<GDCoin>>(s);
                    return lstGDCoin;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstGDCoin;
                }
            }
        }
    }
}

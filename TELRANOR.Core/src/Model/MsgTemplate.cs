/*
 * Loads message templates by key. GetMsgByKey escapes the key into a Competition/GetMsgByKey URL,
 * and GetDataAsync deserializes the reply into a list. An empty list comes back for a "[]" body or
 * for any logged failure.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class MsgTemplate
    {
        public string SecurityKey { get; set; }
        public long MsgId { get; set; }
        public string Message { get; set; }
        public string Title { get; set; }
        public string URI { get; set; }
        public string Key { get; set; }
        #region GET API
        public async Task<List<MsgTemplate>> GetMsgByKey(string securityKey, string msgKey)
        {
            // A null key is sent as an empty value because EscapeDataString throws on null. A key
            // such as "a&b" becomes "a%26b", so it cannot split the query string.
            return await this.GetDataAsync(Setting.apiURI + "Competition/GetMsgByKey?securityKey=" + securityKey + "&msgKey=" + Uri.EscapeDataString(msgKey ?? string.Empty));
        }
        private async Task<List<MsgTemplate>> GetDataAsync(string uri)
        {
            List<MsgTemplate> lstMsg = new List<MsgTemplate>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        // Default options bind JSON names to these property names
                        // case-sensitively.
                        return JsonSerializer.Deserialize<List<MsgTemplate>>(result);
                    }
                    return lstMsg;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return lstMsg;
                }
            }
        }
        #endregion
    }
}

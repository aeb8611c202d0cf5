/*
 * User account model with a login check against the web API. CheckWALogin builds a GET URL with
 * the mobile number and password, and GetDataAsync parses the reply as a JSON array of users. An
 * empty list means either no match or a failure, and failures are not logged.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.WAMsg
{
    public class WAUser
    {
        public string SecurityKey { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string MobileNo { get; set; }
        public bool IsDemoUser { get; set; }
        /// <summary>
        /// Keeps its lower-case spelling as the JSON name, as lstSenderName does below.
        /// </summary>
        public string password { get; set; }
        public string Place { get; set; }
        public string Email { get; set; }
        public string BusinessType { get; set; }
        public List<SenderName> lstSenderName { get; set; }

        public async Task<List<WAUser>> CheckWALogin(string mobileNo, string password)
        {
            // The password is percent-escaped, so characters such as & or + reach the server
            // intact, for example a&b is sent as a%26b; a null password is sent as empty.
            return await GetDataAsync(Setting.apiURI + "WAMsg/CheckWALogin?securityKey=YOUR_SECURITY_KEY&mobileNo=" + mobileNo + "&password=" + Uri.EscapeDataString(password ?? ""));
        }

        private async Task<List<WAUser>> GetDataAsync(string uri)
        {
            List<WAUser> lstUser = new List<WAUser>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        // Deserialize replaces the empty list made above, so a JSON null body
                        // returns null here.
                        lstUser = System.Text.Json.JsonSerializer.Deserialize<List<WAUser>>(result);
                        return lstUser;
                    }
                    else
                    {
                        return lstUser;
                    }
                }
                catch (Exception e)
                {
                    return lstUser;
                }
            }
        }
    }
}

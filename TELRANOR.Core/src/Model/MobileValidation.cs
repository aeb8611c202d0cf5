/*
 * Fetches one OTP record for a member. GetOTP builds a user/GetOTP URL from a member id, and
 * GetDataAsync turns the reply into a single MobileValidation rather than a list. A reply of
 * exactly "[]" and any caught exception both yield a fresh instance with default fields, and the
 * exception is logged first.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;
using System.Text.Json;

namespace TELRANOR.Core.Model
{
    public class MobileValidation
    {
        public string SecurityKey { get; set; }
        public long TranId { get; set; }
        public string OTP { get; set; }
        public string validationKey { get; set; }
        public DateTime TranDate { get; set; }
        public bool IsActive { get; set; }

        public async Task<MobileValidation> GetOTP(string securityKey, long memberId)
        {
            return await this.GetDataAsync(Setting.apiURI + "user/GetOTP?securityKey=" + securityKey + "&memberId=" + memberId);
        }
        #region GET API
        private async Task<MobileValidation> GetDataAsync(string uri)
        {
            MobileValidation otp = new MobileValidation();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    // The body must be a single JSON object. A non-empty array cannot bind to this
                    // type, so it ends in the catch.
                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<MobileValidation>(result);
                    }
                    return otp;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return otp;
                }
            }
        }
        #endregion
    }
}

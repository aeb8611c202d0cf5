/*
 * Member account data that also serves as its own web API client. Each public query method appends
 * a path and query string to Setting.apiURI and passes the URL to the private GetDataAsync, which
 * reads the body and deserializes it into a list of Member objects. The write methods do the
 * reverse: they serialize a Member to JSON, send it with POST or PUT, and parse a bare true/false
 * reply. Each request opens and disposes its own HttpClient. A caught exception is logged through
 * ExceptionLog and reported as an empty list or false instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TELRANOR.Core.Helper;
using static TELRANOR.Core.Enum.Lists;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;

namespace TELRANOR.Core.Model
{
    public class Member
    {
        public string SecurityKey { get; set; }
        public long MemberId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Joins the three name parts with single spaces, and a null part concatenates as empty. So
        /// FirstName "A", MiddleName null and LastName "B" give "A  B", with two spaces in the
        /// middle.
        /// </summary>
        public string FullName
        {
            get { return this.FirstName + " " + this.MiddleName + " " + this.LastName; }
        }
        public string Pincode { get; set; }
        public string PrimaryMobileNo { get; set; }
        public DateTime CreateTime { get; set; }
        public string PhotoPath { get; set; }
        public byte[] Photo { get; set; }
        public string AdvtFilePath { get; set; }
        public long LastViewedMsgId { get; set; }
        public DateTime LastConnectedTime { get; set; }
        public int AppVersionCode { get; set; }

        public MobileValidation MobileValidation { get; set; }
        public List<Student> lstStudent { get; set; }
        public Student SelectedStudent { get; set; }

        public MemberStatus Status { get; set; }

        public DateTime RegistrationDate { get; set; }
        public DateTime RenewalDate { get; set; }
        public string LoginThrough { get; set; }
        public string Email { get;set; }

        public TownMember TownMember { get; set; }
        public bool ShowSchoolDemo { get; set; }
        public BusinessPartner BusinessPartner { get; set; }

        public string FirebaseId { get; set; }

        public string ReferralCode { get;set; } 

        public int TotalReferral { get; set; }

        public decimal TotalOrderAmt { get; set; }

        public bool IsActive { get; set; }

        public Model.Marketing.Campaign Campaign { get; set; }

        public bool IsCacheClear { get; set; }
 
        #region GET API
        /// <summary>
        /// Takes no key argument, because the query string carries a fixed key literal instead.
        /// </summary>
        public async Task<List<Member>> GetTeleCallerList()
        {
            return await this.GetDataAsync(Setting.apiURI + "Marketing/GetTeleCallerList?securityKey=CMS");
        }
 
        public async Task<List<Member>> GetWhatsAppGroupList(string securityKey)
        {

            return await this.GetDataAsync(Setting.apiURI + "user/GetWhatsAppGroupList?securityKey=" + securityKey);
        }

        public async Task<List<Member>> GetOTP(string securityKey, string mobileNo)
        {
            // EscapeDataString throws on null, so a null number is sent as an empty value. Other
            // input is percent-encoded; for example, "+1 2" becomes "%2B1%202".
            return await this.GetDataAsync(Setting.apiURI + "user/GetOTP?securityKey=" + securityKey + "&mobileNo=" + Uri.EscapeDataString(mobileNo ?? string.Empty));
        }

        public async Task<List<Member>> ValidateTeleCallerCode(string securityKey, string referralcode)
        {
            return await this.GetDataAsync(Setting.apiURI + "marketing/ValidateTeleCallerCode?securityKey=" + securityKey + "&referralcode=" + Uri.EscapeDataString(referralcode ?? string.Empty));
        }

        public async Task<List<Member>> GetWACampaignSendersByMobileNo(string securityKey, long campaignId, long mobileNoId)
        {
            
            return await this.GetDataAsync(Setting.apiURI + "Marketing/GetWAMobileNoWiseContacts?securityKey=CMS&campaignId=" + campaignId + "&mobileNoId=" + mobileNoId);
        }
        public async Task<List<Member>> GetWAMobileNoWiseContacts(string securityKey, long mobileNoId)
        {

            return await this.GetDataAsync(Setting.apiURI + "Marketing/GetWAMobileNoWiseContacts?securityKey=CMS&mobileNoId=" + mobileNoId);
        }
        public async Task<List<Member>> GetWASenderMobileNo()
        {

            return await this.GetDataAsync(Setting.apiURI + "Marketing/GetWASenderMobileNo?securityKey=CMS");
        }

        public async Task<List<Member>> GetFranchisePaidMember(string securityKey)
        {
            return await this.GetDataAsync(Setting.apiURI + "Marketing/GetFranchisePaidMember?securityKey=" + securityKey);
        }
        public async Task<List<Member>> GetFranchiseFreeMember(string securityKey)
        {
            return await this.GetDataAsync(Setting.apiURI + "Marketing/GetFranchiseFreeMember?securityKey=" + securityKey);
        }

        /// <summary>
        /// Returns the first member the server sends for the code. It returns null when the reply
        /// is "[]" or the request failed, since GetDataAsync yields an empty list in both cases.
        /// </summary>
        public async Task<Member> GetMemberIdByReferalCode(string securityKey, string referralCode)
        {
            List<Member> lst = new List<Member>();
            lst = await this.GetDataAsync(Setting.apiURI + "user/GetMemberIdByReferalCode?referralCode=" + Uri.EscapeDataString(referralCode ?? string.Empty));
            if (lst.Count > 0)
                return lst[0];
            else
                return null;
        }

        public async Task<List<Member>> GetReferredMember(string securityKey,long memberId)
        {

            return await this.GetDataAsync(Setting.apiURI + "user/GetReferredMember?securityKey=" + securityKey+"&memberId="+memberId); 
        }

        /// <summary>
        /// Shared GET helper for every query method above. The HTTP status code is not examined:
        /// the body is read as text and, unless it is exactly "[]", parsed as a JSON array of
        /// members. Network errors and bodies that do not fit List&lt;Member&gt; both end in the
        /// catch, so the caller gets an empty list for an empty reply and for a failure alike.
        /// </summary>
        private async Task<List<Member>> GetDataAsync(string uri)
        {
            List<Member> lstMember = new List<Member>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    // This is a plain string comparison, so only the exact body "[]" takes the
                    // shortcut. A body of "[ ]" goes to the deserializer instead, which also
                    // yields an empty list.
                    if (result != "[]")
                    {
                        // Default serializer options match JSON names to these property names
                        // case-sensitively. A reply field "memberId" would therefore leave
                        // MemberId at 0.
                        return JsonSerializer.Deserialize<List<Member>>(result);
                    }
                    return lstMember;
                }
                catch (Exception ex)
                {
                    // Logs the inner exception when one exists, otherwise the exception itself. It
                    // then returns the empty list created at the top.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return lstMember;
                }
            }
        }
        #endregion
        #region PUT API

        /// <summary>
        /// Posts one sent-message record. The caller's object is changed in place: its SecurityKey
        /// is overwritten with a fixed literal before serialization and keeps that value after the
        /// call.
        /// </summary>
        public async Task<bool> SaveWASentMsgLog(Member contact)
        {
            contact.SecurityKey = "CMS";
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(contact), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "Marketing/SaveWASentMsgLog", content);
                    string result = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts only "true" or "false" in any case, with
                    // surrounding whitespace ignored. A body such as "1" or an HTML error page
                    // throws FormatException, which the catch turns into false.
                    if (Convert.ToBoolean(result))
                        return true;

                    return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Follows the same request-and-parse pattern as SaveWASentMsgLog but uses PUT. The member
        /// is serialized exactly as passed in, with no field set here first.
        /// </summary>
        public async Task<bool> UpdateAppUninstalledStatus(Member member)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(member), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(Setting.apiURI + "user/UpdateAppUninstalledStatus", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;

                    return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
      
        /// <summary>
        /// Generic PUT to the user controller. The functionName is appended after "user/", so "X"
        /// sends the serialized member to apiURI + "user/X". Reply handling matches the two methods
        /// above.
        /// </summary>
        private async Task<bool> UpdateMember(Member member, string functionName)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    StringContent content = new StringContent(JsonSerializer.Serialize(member), Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(Setting.apiURI + "user/" + functionName, content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;

                    return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        #endregion
    }
}

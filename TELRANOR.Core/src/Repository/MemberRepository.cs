/*
 * Wraps a remote HTTP API under Setting.apiURI plus "user/" in synchronous methods for member,
 * dashboard, login and support-ticket data. Each public method starts a private async helper
 * through Task.Run, blocks on Wait, and then reads the result from a field the helper wrote:
 * lstMember, lstsupportTicket, lstSupportTicketReply, success, supportTicketId,
 * supportTicketReplyId or NoRecordFound. The three list fields are static, so every instance
 * shares them and each call replaces what the previous call left there. Helpers catch every
 * exception and log it through ExceptionLog.SaveErrorLog, so on failure callers see the field's
 * reset or earlier value instead of an exception. Query values go through Uri.EscapeDataString,
 * and null arguments are sent as empty values.
 */
using TELRANOR.Core.Enum;
using TELRANOR.Core.Extensions;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    public class MemberRepository
    {
        /// <summary>
        /// Static result of the member calls: GetDataAsync and PostMemberDataAsync assign a new
        /// list on every call, and the public method reads it right after Wait returns, so the list
        /// returned to one caller is replaced by the next call from any instance.
        /// </summary>
        private static List<Member> lstMember = new List<Member>();
        /// <summary>
        /// Outcome of the last PUT helper; it is set to false before each request and becomes true
        /// only when the response body converts to true.
        /// </summary>
        private bool success = true;
        private Setting setting = new Setting();
        private long memberId = 0;
        private static Member member = new Member();
        /// <summary>
        /// True when the last response body was exactly "[]". GetDataAsync and PostMemberDataAsync
        /// clear it first, while the support-ticket fetch helpers only ever set it to true.
        /// </summary>
        bool NoRecordFound;
        /// <summary>
        /// Id parsed from the SaveSupportTicket response body; if the call fails it keeps its
        /// earlier value, which is 0 on a new instance.
        /// </summary>
        private long supportTicketId;
        private long supportTicketReplyId;
        /// <summary>
        /// Static like lstMember, so ticket lists are shared across instances and replaced by each
        /// fetch.
        /// </summary>
        private static List<SupportTicket> lstsupportTicket = new List<SupportTicket>();
        private static List<SupportTicketReply> lstSupportTicketReply = new List<SupportTicketReply>();

        /// <summary>
        /// Blocks on Result despite the name. Returns true only when the response status is in the
        /// 200–299 range; a null member or any exception gives false.
        /// </summary>
        public bool RegisterUserAsync(Member member)
        {
            if (member != null)
            {
                using (HttpClient Client = new HttpClient())
                {
                    try
                    {
                        return Client.PostAsync("", member.AsJson()).Result.IsSuccessStatusCode;
                    }
                    catch (Exception ex)
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        #region Reply Support Ticket

        /// <summary>
        /// Task.Run makes the helper's awaits continue on the thread pool, so Wait does not block
        /// the context they would need in order to resume. Returns the shared reply list: empty
        /// when the body was "[]" or the request failed.
        /// </summary>
        public List<Model.SupportTicketReply> GetReplyByTicketId(string securityKey, long ticketId)
        {
            Task.Run(() => GetSupportTicketReplyDataAsync($"{Setting.apiURI}user/GetReplyByTicketId?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&ticketId={ticketId}")).Wait();
            return lstSupportTicketReply;
        }

        /// <summary>
        /// Returns the id parsed by PostSupportTicketDataAsync; on failure this is whatever
        /// supportTicketId already held.
        /// </summary>
        public long SaveSupportTicket(Model.SupportTicket supportTicket)
        {
            Task.Run(() => PostSupportTicketDataAsync($"{Setting.apiURI}user/SaveSupportTicket", supportTicket)).Wait();
            return supportTicketId;
        }

        public long SaveSupportTicketReply(Model.SupportTicketReply supportTicketReply)
        {
            Task.Run(() => PostSupportTicketReplyDataAsync($"{Setting.apiURI}user/SaveSupportTicketReply", supportTicketReply)).Wait();
            return supportTicketReplyId;
        }

        private async Task GetSupportTicketReplyDataAsync(string uri)
        {
            // The list is replaced before the request so that an empty or failed fetch returns an
            // empty list instead of the previous ticket's replies.
            lstSupportTicketReply = new List<SupportTicketReply>();
            string stringData = null;
            using (var client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    stringData = await response.Content.ReadAsStringAsync();
                    // Only the exact text "[]" takes this branch; other empty-array spellings such
                    // as "[ ]" still reach the deserializer and also give an empty list.
                    if(stringData == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // A body of "null" deserializes to null, which GetReplyByTicketId would then
                    // return.
                    lstSupportTicketReply = JsonSerializer.Deserialize<List<Model.SupportTicketReply>>(stringData);

                }
                catch (Exception ex)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself;
                    // swallowing it keeps Wait in the caller from throwing.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task PostSupportTicketDataAsync(string uri, Model.SupportTicket supportTicket)
        {
            string stringData = null;
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(supportTicket), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(uri, content);
                    stringData = await response.Content.ReadAsStringAsync();
                    // The body must be a plain integer, for example "42" gives 42; any other text
                    // throws FormatException, which is logged, and supportTicketId keeps its
                    // earlier value.
                    supportTicketId = Convert.ToInt64(stringData);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task PostSupportTicketReplyDataAsync(string uri, Model.SupportTicketReply supportTicketReply)
        {
            string stringData = null;
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(supportTicketReply), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(uri, content);
                    stringData = await response.Content.ReadAsStringAsync();
                    // Same parsing rule as the ticket save: a non-numeric body leaves
                    // supportTicketReplyId unchanged.
                    supportTicketReplyId = Convert.ToInt64(stringData);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        #endregion Reply Support Ticket

        /// <summary>
        /// The second argument is sent as languageId, and the result is the shared ticket list,
        /// empty on "[]" or on failure.
        /// </summary>
        public List<Model.SupportTicket> GetSupportTicketByMemberId(string securityKey, long languageId)
        {
            Task.Run(() => GetSupportTicketDataAsync($"{Setting.apiURI}user/GetSupportTicketByMemberId?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&languageId={languageId}")).Wait();
            return lstsupportTicket;
        }

        public List<Model.Member> GetStaffListByPrincipalId(string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetStaffListByPrincipalId?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return lstMember;
        }

        /// <summary>
        /// Takes no security key; the response is still deserialized as a list of Member objects
        /// into lstMember.
        /// </summary>
        public List<Model.Member> GetCurrentAppVersion()
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetCurrentAppVersion")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetChavi(string securityKey, string mobileNo, string personName)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetChavi?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&mobileNo={Uri.EscapeDataString(mobileNo ?? string.Empty)}&personName={Uri.EscapeDataString(personName ?? string.Empty)}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetBADashboard(string securityKey, long memberId)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetBADashboard?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&userId={memberId}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetEPDashboard(string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetEPDashboard?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return lstMember;
        }

        /// <summary>
        /// Returns the first member of the response, or null when the list is empty because the
        /// body was "[]" or the request failed.
        /// </summary>
        public Model.Member CheckLogin(string mobileNo, string password)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/CheckLogin?mobileNo={Uri.EscapeDataString(mobileNo ?? string.Empty)}&password={Uri.EscapeDataString(password ?? string.Empty)}")).Wait();
            if (lstMember.Count > 0)
                return lstMember[0];
            else
                return null;
        }

        /// <summary>
        /// The role enum is written into the query by name. Returns true when lstMember is empty
        /// afterwards, so a "[]" body gives true, a failed request also gives true, and a body with
        /// one member gives false.
        /// </summary>
        public bool UpdateMemberApprovalStatus(string securityKey, int status, int rollNo, long memberId, Lists.Role role)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/UpdateMemberApprovalStatus?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&status={status}&rollNo={rollNo}&memberId={memberId}&role={role}")).Wait();
            if (lstMember.Count == 0)
                return true;
            else
                return false;
        }

        public List<Model.Member> GetSchoolMemberListById(string securityKey, int instituteId)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetSchoolMemberListById?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&instituteId={instituteId}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetNonSchoolMemberListByBA(string securityKey, long memberId)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetNonSchoolMemberListByBA?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&userId={memberId}")).Wait();
            return lstMember;
        }
        public List<Model.Member> GetMemberListByBA(string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetMemberListByBA?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return lstMember;
        }

        /// <summary>
        /// Unlike CheckLogin, this indexes the list without a count check, so a "[]" body or a
        /// failed request makes lstMember[0] throw ArgumentOutOfRangeException to the caller.
        /// </summary>
        public Model.Member Login(string email, string password)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/Login?email={Uri.EscapeDataString(email ?? string.Empty)}&password={Uri.EscapeDataString(password ?? string.Empty)}")).Wait();
            return lstMember[0];
        }

        public List<Model.Member> GetSubjectWiseScore(string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetSubjectWiseScore?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetMemberListByMANotInstalled(string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetMemberListByMANotInstalled?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetMemberListBySoftwareNotInstalled(string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetMemberListBySoftwareNotInstalled?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetMemberListByCandidateNA(string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetMemberListByCandidateNA?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetMemberListByATLNotAsked(string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetMemberListByATLNotAsked?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return lstMember;
        }

        /// <summary>
        /// The dates are passed on as given strings, only escaped; no format is checked here.
        /// </summary>
        public List<Model.Member> GetMemberListByBPPeriodic(string securityKey, string startDate, string endDate)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetMemberListByBPPeriodic?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&startDate={Uri.EscapeDataString(startDate ?? string.Empty)}&endDate={Uri.EscapeDataString(endDate ?? string.Empty)}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetBAListByEP(string securityKey, long memberId)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetBAListByEP?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&userId={memberId}")).Wait();
            return lstMember;
        }

        public List<Model.Member> GetEPList(string securityKey, long memberId)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetEPList?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&userId={memberId}")).Wait();
            return lstMember;
        }

        /// <summary>
        /// First member of the response, or null when nothing came back.
        /// </summary>
        public Model.Member GetMemberById(string securityKey, long memberId)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetMemberById?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}&memberId={memberId}")).Wait();
            if (lstMember.Count > 0)
                return lstMember[0];
            else
                return null;
        }

        public Model.Member ValidateReferralCode(string promoCode)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/ValidateReferralCode?promoCode={Uri.EscapeDataString(promoCode ?? string.Empty)}")).Wait();
            if (lstMember.Count > 0)
                return lstMember[0];
            else
                return null;
        }

        /// <summary>
        /// POSTs the member as JSON and returns the first member of the reply; NoRecordFound covers
        /// a "[]" body and the count check covers a failed request, both giving null.
        /// </summary>
        public Model.Member ValidateUser(Member member)
        {
            Task.Run(() => PostMemberDataAsync($"{Setting.apiURI}user/ValidateUser", member)).Wait();
            if (NoRecordFound || lstMember.Count == 0)
                return null;
            else
                return lstMember[0];
        }

        public Model.Member SendLoginOTP(Member member)
        {
            Task.Run(() => PostMemberDataAsync($"{Setting.apiURI}user/SendLoginOTP", member)).Wait();
            if (NoRecordFound || lstMember.Count == 0)
                return null;
            else
                return lstMember[0];
        }

        /// <summary>
        /// Returns false only when the body was exactly "[]". A failed request leaves NoRecordFound
        /// false, since GetDataAsync cleared it, so it gives true.
        /// </summary>
        public bool UserMobileExists(string mobileNo, string securityKey)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/UserMobileExists?mobileNo={Uri.EscapeDataString(mobileNo ?? string.Empty)}&securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            if (NoRecordFound)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns the success flag that PutLocalSettingDataAsync set from the response body.
        /// </summary>
        public bool SaveSecurityKey(LDBSetting ldbsetting)
        {
            Task.Run(() => PutLocalSettingDataAsync($"{Setting.apiURI}user/SaveSecurityKey", ldbsetting)).Wait();
            return success;
        }

        public bool UpdateMember(Member member)
        {
            Task.Run(() => PutMemberDataAsync($"{Setting.apiURI}user/UpdateMember", member)).Wait();
            return success;
        }

        /// <summary>
        /// GetDataAsync always assigns a new list first, so lstMember is null here only when the
        /// body deserialized to null, for example "null"; "[]" and failures both give true.
        /// </summary>
        public bool ResendOTP(string mobileNo)
        {
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/ResendOTP?mobileNo={Uri.EscapeDataString(mobileNo ?? string.Empty)}")).Wait();
            if (lstMember == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// The response goes into lstMember; the value returned is this instance's memberId field,
        /// which starts at 0.
        /// </summary>
        public long SaveClientMsgView(Member member)
        {
            Task.Run(() => PostMemberDataAsync($"{Setting.apiURI}user/SaveClientMsgView", member)).Wait();
            return this.memberId;
        }

        /// <summary>
        /// Shared GET helper for the member methods: resets lstMember and NoRecordFound before the
        /// request so callers never read a previous call's result, then fills them from the
        /// response body.
        /// </summary>
        private async Task GetDataAsync(string uri)
        {
            string stringData = string.Empty;
            lstMember = new List<Member>();
            NoRecordFound = false;
            using (var client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    stringData = await response.Content.ReadAsStringAsync();
                    // An empty array is flagged through NoRecordFound and the freshly reset empty
                    // list is left in place.
                    if (stringData == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstMember = JsonSerializer.Deserialize<List<Member>>(stringData);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// success is cleared first so that any exception, including a body that is not a boolean,
        /// leaves it false.
        /// </summary>
        private async Task PutLocalSettingDataAsync(string uri, LDBSetting ldbsetting)
        {
            success = false;
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(ldbsetting), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts "true" or "false" in any case, with surrounding
                    // whitespace allowed; any other body throws FormatException, which the catch
                    // logs.
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Same flow as PutLocalSettingDataAsync but with a Member body: success starts false and
        /// becomes true only for a body that converts to true.
        /// </summary>
        private async Task PutMemberDataAsync(string uri, Member member)
        {
            success = false;
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(member), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(uri, content);
                    var result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Resets the ticket list but not NoRecordFound, so a true value set by an earlier call
        /// stays true after a later non-empty fetch.
        /// </summary>
        private async Task GetSupportTicketDataAsync(string uri)
        {
            lstsupportTicket = new List<Model.SupportTicket>();
            string stringData = null;
            using (var client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    stringData = await response.Content.ReadAsStringAsync();
                    if (stringData == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstsupportTicket = JsonSerializer.Deserialize<List<Model.SupportTicket>>(stringData);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// POST version of GetDataAsync: same resets, the same "[]" check and the same
        /// deserialization into lstMember, with the member serialized as the JSON request body.
        /// </summary>
        private async Task PostMemberDataAsync(string uri, Member member)
        {
            string stringData = null;
            lstMember = new List<Member>();
            NoRecordFound = false;
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(member), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(uri, content);
                    stringData = await response.Content.ReadAsStringAsync();
                    if (stringData == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstMember = JsonSerializer.Deserialize<List<Member>>(stringData);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

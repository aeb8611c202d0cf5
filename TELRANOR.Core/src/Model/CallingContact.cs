/*
 * Holds a telecaller contact record with create, update and list calls against the Marketing API,
 * plus one Common call that reports whether a vCard file was generated. Save and Update copy their
 * arguments onto this instance and send the whole object as JSON, so properties set earlier are
 * sent as well. The list calls share GetDataAsync, and the boolean calls parse the response body
 * with Convert.ToBoolean. Every caught failure is logged through ExceptionLog and returned as
 * false or as an empty list.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class CallingContact
    {
        public string SecurityKey { get; set; }
        public long AllocationId { get; set; }
        public string CustomerName { get; set; }
        public string MobileNo { get; set; }
        public string AlternateNo { get; set; }
        public string Description { get; set; }
        public Member CallingCustomer { get; set; }
        public Member TeleCaller { get; set; }
        public EduService EduService { get; set; }
        public DateTime AllocationDate { get; set; }
        public Status Status { get; set; }
        public string LastRemark { get; set; }
        public int TotalCalls { get; set; } 
        public string NextCallingDate { get; set; }

        /// <summary>
        /// TeleCaller and EduService are built as new objects carrying only their ids. AllocationId
        /// is not assigned, so on a fresh instance it is sent as 0.
        /// </summary>
        public async Task<bool> Save(string securityKey, long telecallerId, string name, string description, string mobileNo, long eduServiceId)
        {
            SecurityKey = securityKey;
            CustomerName = name;
            Description = description;
            MobileNo = mobileNo;
            TeleCaller = new Member();
            TeleCaller.MemberId = telecallerId;
            EduService = new EduService();
            EduService.ServiceId = eduServiceId;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize<CallingContact>(this), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(Setting.apiURI + "Marketing/SaveCallingContact", content);
                    string result = await response.Content.ReadAsStringAsync();
                    // Any body other than "true" or "false" makes Convert.ToBoolean throw
                    // FormatException, and the catch returns false.
                    if (Convert.ToBoolean(result))
                    {
                        return true;
                    }
                    else return false;
                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// AllocationId selects the record to change, and the request uses PUT. TeleCaller,
        /// EduService and AlternateNo are not touched, so they are sent with whatever the instance
        /// already holds, which is null on a fresh object.
        /// </summary>
        public async Task<bool> Update(string securityKey, long allocationId, string name, string description, string mobileNo)
        {
            SecurityKey = securityKey;
            AllocationId = allocationId;
            CustomerName = name;
            Description = description;
            MobileNo = mobileNo;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize<CallingContact>(this), Encoding.UTF8, "application/json");
                    var response = await client.PutAsync(Setting.apiURI + "Marketing/UpdateCallingContact", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                    {
                        return true;
                    }
                    else return false;
                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        public async Task<List<CallingContact>> GetScheduleCalls(string securityKey, string date)
        {
            // The date is sent under the query name callingdate, not date.
            string uri = Setting.apiURI + "Marketing/GetScheduleCalls?securityKey=" + securityKey + "&callingdate=" + date;
            return await GetDataAsync(uri);
        }

        public async Task<List<CallingContact>> GetCallingList(string securityKey, long statusId)
        {
            string uri = Setting.apiURI + "Marketing/GetCallingList?securityKey=" + securityKey + "&statusId=" + statusId;
            return await GetDataAsync(uri);
        }

        /// <summary>
        /// Returns only the server's boolean answer for the generate request; no file content comes
        /// back through this method.
        /// </summary>
        public async Task<bool> GenerateVCardFile(string securityKey)
        {
            string uri = Setting.apiURI + "Common/GenerateVCardFile?securityKey=" + securityKey;

            return await GetVCardFileStatusAsync(uri);
        }

        /// <summary>
        /// Runs the GET and parses the body with Convert.ToBoolean. A non-boolean body throws
        /// FormatException, which is logged and returned as false.
        /// </summary>
        private async Task<bool> GetVCardFileStatusAsync(string uri)
        {
            string content = null;
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    if (String.IsNullOrWhiteSpace(content))
                    {
                        HttpResponseMessage response = await client.GetAsync(uri);
                        content = await response.Content.ReadAsStringAsync();
                        return Convert.ToBoolean(content);
                    }
                    else return false;

                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// A body of exactly "[]" returns the empty list without parsing, and any other body is
        /// deserialized. A network or JSON error is logged and also returns the empty list.
        /// </summary>
        private async Task<List<CallingContact>> GetDataAsync(string uri)
        {
            List<CallingContact> lstCallingContact = new List<CallingContact>();
            string content = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {

                    HttpResponseMessage response = await client.GetAsync(uri);
                    content = await response.Content.ReadAsStringAsync();
                    if (content != "[]")
                    {
                        return JsonSerializer.Deserialize<List<CallingContact>>(content);
                    }
                    else
                        return lstCallingContact;
                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstCallingContact;
                }

            }
        }
    }
}

/*
 * Notification records plus the calls that send and read them. The three list queries go through
 * GetDataAsync, which deserializes the body into a list and falls back to an empty list for a "[]"
 * body or a logged exception. SendNotificationByQuery uses GetStatusAsync instead, which returns
 * the raw body text. Every request is a GET with its values in the query string, each on its own
 * HttpClient.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class NotificationMsg
    {
        public string SecurityKey { get; set; }
        public long NotificationId { get; set; }
        public Student Student { get; set; }
        public DateTime CreateTime { get; set; }
        public bool IsViewed { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageName { get; set; }
        public bool IsImageAvailable { get; set; }


        #region GET API
        public async Task<string> SendNotificationByQuery(string query,string title,string msg)
        {
          

            // All three values are escaped, and null becomes empty. For example, a title "A & B"
            // travels as "A%20%26%20B".
            return await this.GetStatusAsync(Setting.apiURI + "Notification/SendNotificationByQuery?query=" + Uri.EscapeDataString(query ?? string.Empty) + "&title=" + Uri.EscapeDataString(title ?? string.Empty) + "&msg=" + Uri.EscapeDataString(msg ?? string.Empty));
        }
        public async Task<List<NotificationMsg>> GetMemberNotification(long memberId)
        {
            return await this.GetDataAsync(Setting.apiURI + "Notification/GetMemberNotification?memberId=" + memberId);
        }
        public async Task<List<NotificationMsg>> GetNotificationByStudentId(string securityKey, long studentId)
        {
            return await this.GetDataAsync(Setting.apiURI + "Notification/GetNotificationByStudentId?securityKey=" + securityKey + "&studentId=" + studentId);
        }
        /// <summary>
        /// Sends the token as an escaped query value and returns whatever notification list the
        /// server replies with.
        /// </summary>
        public async Task<List<NotificationMsg>> InsertFirebaseToken(string token)
        {
            return await this.GetDataAsync(Setting.apiURI + "Notification/InsertFirebaseToken?token=" + Uri.EscapeDataString(token ?? string.Empty));
        }
        private async Task<List<NotificationMsg>> GetDataAsync(string uri)
        {
            List<NotificationMsg> lstNotification = new List<NotificationMsg>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    // Only the exact body "[]" skips deserialization. Any other text must be a
                    // JSON array of notifications, or it throws into the catch.
                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<List<NotificationMsg>>(result);
                    }
                    return lstNotification;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return lstNotification;
                }
            }
        }
        /// <summary>
        /// Returns the body for any status code, so a server error page reaches the caller as text.
        /// Only a thrown exception produces "".
        /// </summary>
        private async Task<string> GetStatusAsync(string uri)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                   var response = await httpClient.GetAsync(uri);
                   return await response.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString()); return "";
                }
            }
        }
        #endregion

    }
}

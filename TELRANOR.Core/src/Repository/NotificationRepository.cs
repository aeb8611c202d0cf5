/*
 * Fetches either all or only the unseen notifications for a security key from the web API. Both
 * public methods block on the same async helper and return the list that helper stored in a static
 * field. Errors are logged, and the caller then gets an empty list.
 */
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    public class NotificationRepository
    {
        /// <summary>
        /// Static, so every instance shares this list and each fetch replaces it with a new list
        /// object.
        /// </summary>
        private static List<ClientMsg> notifications = new List<ClientMsg>();
        private static ClientMsg notification = new ClientMsg();
        bool success = true;

        Setting setting = new Setting();
        long memberId = 0;

        bool NoRecordFound;

        public List<Model.ClientMsg> GetMemberNotification(string securityKey)
        {
            // Blocks until GetDataAsync has refilled notifications, then returns that shared list.
            // A null key is sent as an empty value.
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetMemberNotification?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return notifications;
        }

        public List<Model.ClientMsg> GetUnseenMemberNotification(string securityKey)
        {
            // Same flow as GetMemberNotification, with only the endpoint path changed.
            Task.Run(() => GetDataAsync($"{Setting.apiURI}user/GetUnseenMemberNotification?securityKey={Uri.EscapeDataString(securityKey ?? string.Empty)}")).Wait();
            return notifications;
        }

        private async Task GetDataAsync(string uri)
        {
            // Reset first so a "[]" reply or a failed request returns an empty list and not the
            // previous results.
            notifications = new List<Model.ClientMsg>();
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
                    notifications = JsonSerializer.Deserialize<List<Model.ClientMsg>>(stringData);
                }
                catch (Exception ex)
                {
                    // Logged and swallowed, so the caller receives the empty list set at the
                    // start.
                    TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

/*
 * Describes one activity within a user level: its description, link, completion flag and
 * completion time. The class fetches and updates these activities. GetGalravoActivityLevelDetails
 * lists the activities for a level id through GetDataAsync, which parses the JSON array and gives
 * an empty list on "[]" or on any failure. UpdateActivityCompletionStatus PUTs one activity and
 * reads back a true or false reply.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class UserActivityLevel
    {
        public long ActivityLevelId { get; set; }
        public UserLevel UserLevel { get; set; }
        public string Description { get; set; }
        public string Link { get; set; }
        public bool IsComplete { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unfinished activity still serializes a date,
        /// DateTime.MinValue if never set, even when IsComplete is false.
        /// </summary>
        public DateTime CompletionTime { get; set; }
        public string SecurityKey { get; set; }

        public async Task<List<UserActivityLevel>> GetGalravoActivityLevelDetails(string securityKey, long levelId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetGalravoActivityLevelDetails?securityKey={securityKey}&levelId={levelId}");
        }

        /// <summary>
        /// Failures here are swallowed without logging, unlike the update call; an empty list comes
        /// back for no rows and for a failed request alike.
        /// </summary>
        private async Task<List<UserActivityLevel>> GetDataAsync(string uri)
        {
            List<UserActivityLevel> lstActivities = new List<UserActivityLevel>();
            string json = null;

            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var response = await hc.GetAsync(uri);
                    json = await response.Content.ReadAsStringAsync();

                    if (json != "[]")
                    {
                        return JsonSerializer.Deserialize<List<UserActivityLevel>>(json);
                    }
                    else
                    {
                        return lstActivities;
                    }
                }
                catch (Exception ex)
                {
                    return lstActivities;
                }
            }
        }

        /// <summary>
        /// The whole activity is sent, so callers set IsComplete and CompletionTime on the object
        /// before calling; the method does not set them itself. A reply other than true or false
        /// throws, is logged, and yields false.
        /// </summary>
        public async Task<bool> UpdateActivityCompletionStatus(UserActivityLevel userActivityLevel)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<UserActivityLevel>(userActivityLevel);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PutAsync(Setting.apiURI + $"galravo/UpdateActivityCompletionStatus", payload);
                    string result = await response.Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
    }
}

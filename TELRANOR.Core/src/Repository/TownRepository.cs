/*
 * Wraps the town web API in blocking calls: each public method builds a URL from Setting.apiURI
 * plus town/, runs a private async helper through Task.Run, waits, then returns a field the helper
 * filled. The three read helpers each replace their own list field and parse a JSON array, falling
 * back to an empty list on [] or on a logged exception. The three write helpers send a TownMember
 * or TownMessage as JSON, by POST or PUT, and store the Boolean reply in the shared success field,
 * which the public method returns.
 */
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
    public class TownRepository
    {
        /// <summary>
        /// Town lookups are parsed as Village objects and kept here until the next GetTownbyPincode
        /// call replaces the list.
        /// </summary>
        List<Village> lstTown = new List<Village>();
        /// <summary>
        /// Last citizen list from GetCitizenByTownId.
        /// </summary>
        List<TownMember> lstTownMember = new List<TownMember>();
        /// <summary>
        /// Last message list from GetMessageByTown.
        /// </summary>
        List<TownMessage> lstTownMessage = new List<TownMessage>();
        /// <summary>
        /// Set from the last reply, or to false when a call throws.
        /// </summary>
        bool success = true;
        /// <summary>
        /// Set true by a read helper when the body is exactly [].
        /// </summary>
        bool NoRecordFound;
        Setting setting = new Setting();

        public List<TownMessage> GetMessageByTown(string securityKey, long townId)
        {
            // Example: townId 7 gives town/GetMessageByTown?securityKey=k&townId=7 after
            // Setting.apiURI; Wait blocks until the helper has filled lstTownMessage.
            Task.Run(() => GetTownMessageAsync(Setting.apiURI + "town/GetMessageByTown?securityKey=" + securityKey +
                "&townId=" + townId)).Wait();
            return lstTownMessage;
        }

        public List<Village> GetTownbyPincode(string securityKey, string pincode, long languageId)
        {
            // pincode is a string and is appended as given, alongside the numeric languageId.
            Task.Run(() => GetTownDataAsync(Setting.apiURI + "town/GetTownbyPincode?securityKey=" + securityKey + "&pincode=" + pincode + "&languageId=" + languageId)).Wait();
            return lstTown;
        }

        public List<TownMember> GetCitizenByTownId(string securityKey, long townId)
        {
            // Returns the citizen list the helper assigned, or an empty list after [] or a logged
            // failure.
            Task.Run(() => GetTownMemberDataAsync(Setting.apiURI + "town/GetCitizenByTownId?securityKey=" + securityKey + "&townId=" + townId)).Wait();
            return lstTownMember;
        }

        public bool SaveTownMember(TownMember townMember)
        {
            // New members go by POST to town/SaveTownMember; the flag returned is the server's
            // Boolean reply, or false on any failure.
            Task.Run(() => PostTownMemberDataAsync(Setting.apiURI + "town/SaveTownMember", townMember)).Wait();
            return success;
        }

        public bool ApproveCitizen(TownMember townMember)
        {
            // Approval sends the whole TownMember by PUT to town/ApproveCitizen, with the same
            // handling of the Boolean reply.
            Task.Run(() => PutTownMemberDataAsync(Setting.apiURI + "town/ApproveCitizen", townMember)).Wait();
            return success;
        }
       
        public bool SaveTownMessage(TownMessage townMessage)
        {
            // Posts the message and returns success; each write helper assigns success on every
            // path, so the value belongs to this call.
            Task.Run(() => PostTownMessageDataAsync(Setting.apiURI + "town/SaveTownMessage", townMessage)).Wait();
            return success;
        }

        private async Task PostTownMessageDataAsync(string uri, TownMessage townMessage)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // Serializes with default System.Text.Json options, so property names are
                    // written as declared and the body is UTF-8 JSON.
                    var requestContent = new StringContent(JsonSerializer.Serialize(townMessage), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(uri, requestContent);
                    string strResponse = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean throws on any body other than "true" or "false" in any
                    // case. The catch then sets success to false.
                    if (Convert.ToBoolean(strResponse))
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
                    // Network errors, serialization errors and unparseable replies all end here;
                    // the inner exception is logged if there is one, and false is reported.
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task PostTownMemberDataAsync(string uri, TownMember townMember)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // Same request shape as PostTownMessageDataAsync, with a TownMember body.
                    var requestContent = new StringContent(JsonSerializer.Serialize(townMember), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(uri, requestContent);
                    string strResponse = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(strResponse))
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
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task PutTownMemberDataAsync(string uri, TownMember townMember)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var requestContent = new StringContent(JsonSerializer.Serialize(townMember), Encoding.UTF8, "application/json");
                    // Uses PUT rather than POST; reply handling matches the other write helpers.
                    HttpResponseMessage response = await httpClient.PutAsync(uri, requestContent);
                    string strResponse = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(strResponse))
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
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task GetTownMessageAsync(string uri)
        {
            // Reset first, so a [] body or an exception leaves an empty list rather than the
            // previous town's messages.
            lstTownMessage = new List<TownMessage>();
            string strResponse = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    // Only the exact text [] counts as no records; other bodies, including those
                    // of error replies, are parsed.
                    if (strResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // Default options match JSON names to TownMessage properties case-sensitively,
                    // and names that do not match are ignored.
                    lstTownMessage = JsonSerializer.Deserialize<List<TownMessage>>(strResponse);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task GetTownDataAsync(string uri)
        {
            // Same reset, [] check and parse as the message helper, here for Village objects.
            lstTown = new List<Village>();
            string strResponse = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    if (strResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }

                    lstTown = JsonSerializer.Deserialize<List<Village>>(strResponse);
                }
                catch (Exception ex)
                {
                    // After a logged failure, GetTownbyPincode returns the empty list set at the
                    // start.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task GetTownMemberDataAsync(string uri)
        {
            // Reset before the request, so the citizen list never carries over a previous town's
            // members.
            lstTownMember = new List<TownMember>();
            string strResponse = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    if (strResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }

                    lstTownMember = JsonSerializer.Deserialize<List<TownMember>>(strResponse);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

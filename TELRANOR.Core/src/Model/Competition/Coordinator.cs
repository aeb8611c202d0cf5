/*
 * Represents a participant role entry, made up of a member, a school and a role, and loads lists
 * of them from three API areas. The three public methods differ only in the controller path:
 * ScienceExhibition, VidnyanGanga or Competition. Each calls the same GetComParticipantRole action
 * with the security key. GetDataAsync performs the GET and returns the deserialized list, or an
 * empty list for "[]" or on any exception, which it logs.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model.Competition
{
    public class Coordinator
    {
        public string SecurityKey { get; set; }
        public long CoordinatorId { get; set; }
        public Member Member { get; set; }
        public string SchoolName { get; set; }
        public string SchoolPincode { get; set; }
        public Role Role { get; set; }



        public async Task<List<Coordinator>> GetSEParticipantRole(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetComParticipantRole?" + "securityKey=" + securityKey);
        }

        public async Task<List<Coordinator>> GetVGParticipantRole(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetComParticipantRole?" + "securityKey=" + securityKey);
        }

        public async Task<List<Coordinator>> GetGMParticipantRole(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetComParticipantRole?" + "securityKey=" + securityKey);
        }

        private async Task<List<Coordinator>> GetDataAsync(string uri)
        {
            List<Coordinator> lstCoordinator = new List<Coordinator>();
            string content = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpResponse = await httpClient.GetAsync(uri);
                    content = await httpResponse.Content.ReadAsStringAsync();
                    // The comparison is on exact text. "[]" with spaces or a trailing newline goes
                    // to the deserializer, which still returns an empty list for an empty array.
                    if (content != "[]")
                        return JsonSerializer.Deserialize<List<Coordinator>>(content);
                    else
                        return lstCoordinator;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstCoordinator;
                }
            }
        }
    }
}

/*
 * Participant is both the record for one competition participant and the client for a remote API
 * whose base address is Setting.apiURI. Save and Update copy their arguments into this instance,
 * serialize the whole object as JSON, and send it by POST or PUT. The response body is then parsed
 * as a boolean. The two list queries build a GET URL with query parameters and pass it to
 * GetDataAsync, which turns a JSON array into new Participant objects. Each network method catches
 * exceptions, logs them through ExceptionLog, and returns false or an empty list instead of
 * throwing.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class Participant
    {
        public string SecurityKey { get; set; }
        public long ParticipantId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// The three parts are joined with single spaces, and a null part becomes an empty string,
        /// so first "A", middle null and last "B" give "A  B" with two spaces.
        /// </summary>
        public string FullName { get { return (this.FirstName + " " + this.MiddleName + " " + this.LastName); } }
        public string MobileNo { get; set; }
        public SchoolClass Standard { get; set; }
        public Member Member { get; set; }
        public string SchoolName { get; set; }
        public string SchoolAddress { get; set; }
        public string TeacherName { get; set; }
        public string TeacherMobileNo { get; set; }
        public string PrincipalName { get; set; }
        /// <summary>
        /// Save and Update replace this with a fresh ParticipantEntry that carries only ProjectId,
        /// which is how the participant is linked to a project in the JSON sent.
        /// </summary>
        public ParticipantEntry ParticipantEntry { get; set; }
        /// <summary>
        /// Only the listed properties are overwritten. Everything else already on this instance,
        /// such as ParticipantId, Member or TeacherName, is serialized as it stands. Standard
        /// becomes a new SchoolClass holding only ClassId.
        /// </summary>
        public async Task<bool> Save(string securityKey, string firstName, string middleName, string lastName, long standardId, string mobileNo, long projectId, string schoolName)
        {
            this.SecurityKey = securityKey;
            this.FirstName = firstName;
            this.MiddleName = middleName;
            this.LastName = lastName;
            this.Standard = new SchoolClass();
            this.Standard.ClassId = standardId;
            this.MobileNo = mobileNo;
            this.SchoolName = schoolName;
            this.ParticipantEntry = new ParticipantEntry();
            this.ParticipantEntry.ProjectId = projectId;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    // With default options JsonSerializer writes every public property under its
                    // PascalCase name, including the computed FullName and the nested Standard and
                    // ParticipantEntry objects.
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/SaveParticipant";
                    HttpResponseMessage response = await _httpClient.PostAsync(url, data);
                    string result = await response.Content.ReadAsStringAsync();
                    // The HTTP status code is not examined; only the body decides the result.
                    // Convert.ToBoolean accepts "true" or "false" in any case, with surrounding
                    // whitespace. A bare JSON true gives true, but a quoted "\"true\"" or an error
                    // page throws FormatException, which the catch turns into false.
                    if (Convert.ToBoolean(result))
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    // When there is an inner exception, that one is logged; otherwise the
                    // exception itself is logged. This way a wrapped HTTP or parse error records
                    // its underlying cause.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        /// <summary>
        /// Works like Save, except that it also sets ParticipantId, which identifies the record to
        /// change, and sends the object with PUT to UpdateParticipant.
        /// </summary>
        public async Task<bool> Update(string securityKey, long participantId, string firstName, string middleName, string lastName, long standardId, string mobileNo, long projectId, string schoolName)
        {
            this.SecurityKey = securityKey;
            this.ParticipantId = participantId;
            this.FirstName = firstName;
            this.MiddleName = middleName;
            this.LastName = lastName;
            this.Standard = new SchoolClass();
            this.Standard.ClassId = standardId;
            this.MobileNo = mobileNo;
            this.SchoolName = schoolName;
            this.ParticipantEntry = new ParticipantEntry();
            this.ParticipantEntry.ProjectId = projectId;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/UpdateParticipant";
                    HttpResponseMessage response = await _httpClient.PutAsync(url, data);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;
                    else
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
        /// Both queries are GET requests whose values are concatenated straight into the query
        /// string. GetPendingCertificates takes an int project number, while
        /// GetParticipantByProjectId takes a long project id.
        /// </summary>
        public async Task<List<Participant>> GetPendingCertificates(string securityKey, int projectNo)
        {
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetPendingCertificates?securityKey=" + securityKey + "&projectNo=" + projectNo);
        }
        public async Task<List<Participant>> GetParticipantByProjectId(string securityKey, long projectId)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetParticipantByProjectId?securityKey=" + securityKey + "&projectId=" + projectId);
        }
        /// <summary>
        /// A body of exactly "[]" skips deserialization and returns the list created here. Any
        /// other body is parsed as a JSON array of Participant, so "[ ]" with a space is also
        /// parsed and also yields an empty list. On failure the same empty list is returned, so
        /// callers cannot tell no rows from an error.
        /// </summary>
        private async Task<List<Participant>> GetDataAsync(string uri)
        {
            List<Participant> lstParticipant = new List<Participant>();
            string result = null;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await _httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if ((result != "[]"))
                    {
                        return JsonSerializer.Deserialize<List<Participant>>(result);
                    }
                    else
                        return lstParticipant;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstParticipant;
                }
            }
        }
    }
}

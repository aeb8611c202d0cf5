/*
 * ParticipantEntry is a competition project together with the calls that create, change, delete
 * and list projects on the remote API at Setting.apiURI. Most write methods copy their arguments
 * into this instance and then POST or PUT the entire object as JSON. Delete instead sends a GET
 * with the key and id in the query string. Boolean results come from parsing the response body,
 * while Save returns the raw body text. Read methods build a query URL and hand it to GetDataAsync
 * or GetProjectDataAsync, which return a list, or an empty list on "[]" or after logging an
 * exception.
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
    public class ParticipantEntry
    {
        private Boolean NoRecordFound;

        public string SecurityKey { get; set; }
        public long ProjectId { get; set; }
        public int ProjectNo { get; set; }
        public string ProjectTitle { get; set; }
        public string ProjectConcept { get; set; }
        public string MaterialUsed { get; set; }
        public decimal ProjectCost { get; set; }
        public string SocietyBenefit { get; set; }
        public string Conclusion { get; set; }
        public string VideoFileName { get; set; }
        public Status Status { get; set; }
        public SchoolReg SchoolReg { get; set; }
        public ParticipantGroup Group { get; set; }
        public DateTime ApprovalDate { get; set; }
        public Coordinator Coordinator { get; set; }
        public CompetitionSubject Subject { get; set; }
        /// <summary>
        /// These nested lists are filled only when the server includes them in its JSON. Because
        /// each write serializes the whole instance, whatever they hold at that time is sent as
        /// well, and null is written as null.
        /// </summary>
        public List<Participant> lstParticipant { get; set; }
        public List<EvaluationQuestion> lstEvaQuestion { get; set; }
        public decimal PublicRating { get; set; }
        public int TotalRator { get; set; }
        public DateTime CreateTime { get; set; }
        public string CoverImage { get; set; }
        public int Views { get; set; }
        public string RejectionRemark { get; set; }
        public string GuideName { get; set; }
        public string GuideMobileNo { get; set; }
        public string Location { get; set; }
        public long AllocationId { get; set; }
        public string ParticipantNames { get; set; }

        /// <summary>
        /// Creates a project. Group, Subject and SchoolReg are replaced by fresh objects that carry
        /// only their ids, and the status id is fixed in code, not taken from the caller. Instead
        /// of a boolean, the response body is returned unchanged, and "0" is returned when an
        /// exception occurs, so the caller must interpret the text.
        /// </summary>
        public async Task<string> Save(string securityKey, string projectTitle, string projectConcept, long groupId, long subjectId, string location,
                                       string guideName, string guideMobileNo, long schoolId)
        {
            this.SecurityKey = securityKey;
            this.ProjectTitle = projectTitle;
            this.ProjectConcept = projectConcept;
            this.Location = location;
            this.GuideName = guideName;
            this.GuideMobileNo = guideMobileNo;

            this.Group = new ParticipantGroup();
            this.Group.GroupId = groupId;

            this.Status = new Status();
            // Every project sent through Save gets status id 13, whatever the caller passes.
            // UpdateProjectStatus is the only method in this class that sets a different status
            // id.
            this.Status.StatusId = 13;

            this.Subject = new CompetitionSubject();
            this.Subject.SubjectId = subjectId;

            this.SchoolReg = new SchoolReg();
            this.SchoolReg.SchoolId = schoolId;

            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/SaveProject";
                    HttpResponseMessage response = await _httpClient.PostAsync(url, data);
                    string result = await response.Content.ReadAsStringAsync();

                    // The HTTP status is not checked, so error content from the server reaches the
                    // caller as an ordinary result; only a thrown exception is mapped to "0".
                    return (result);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return "0";
                }
            }
        }
        /// <summary>
        /// Sets ProjectId to select the record, replaces Group and Subject, and resets Coordinator
        /// to a new default instance, so coordinator data already on this object is not sent.
        /// Status and SchoolReg are left untouched. If the same instance was used for Save earlier,
        /// its status id 13 and school id are serialized again.
        /// </summary>
        public async Task<bool> Update(string securityKey, long projectId, string projectTitle, string projectConcept, long groupId,
                                       long subjectId, string location, string guideName, string guideMobileNo)
        {
            this.SecurityKey = securityKey;
            this.ProjectId = projectId;
            this.ProjectTitle = projectTitle;
            this.ProjectConcept = projectConcept;
            this.Location = location;
            this.GuideName = guideName;
            this.GuideMobileNo = guideMobileNo;

            this.Group = new ParticipantGroup();
            this.Group.GroupId = groupId;

            this.Coordinator = new Coordinator();

            this.Subject = new CompetitionSubject();
            this.Subject.SubjectId = subjectId;

            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/UpdateProject";
                    HttpResponseMessage response = await _httpClient.PutAsync(url, data);
                    string result = await response.Content.ReadAsStringAsync();
                    // Only a body that parses as true gives true. For example, "False" gives
                    // false, and any non-boolean text throws FormatException, which is caught,
                    // logged and also reported as false.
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
        /// Only SecurityKey, ProjectId and CoverImage are set. The rest of the instance is still
        /// serialized, so a reused object sends its earlier title, group and other values alongside
        /// the new cover image name.
        /// </summary>
        public async Task<bool> UpdateCoverImageName(string securityKey, long projectId, string coverImage)
        {
            this.SecurityKey = securityKey;
            this.ProjectId = projectId;
            this.CoverImage = coverImage;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/UpdateCoverImageName";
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
        /// Follows the same pattern as UpdateCoverImageName, but sets VideoFileName and calls
        /// UpdateVideoFileName. Other properties already on the instance are sent too.
        /// </summary>
        public async Task<bool> UpdateVideoFileName(string securityKey, long projectId, string videoName)
        {
            this.SecurityKey = securityKey;
            this.ProjectId = projectId;
            this.VideoFileName = videoName;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/UpdateVideoFileName";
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
        /// Unlike the other writes, this method neither changes this instance nor sends a body. It
        /// issues a GET with securityKey and projectId in the query string and parses the reply as
        /// a boolean.
        /// </summary>
        public async Task<bool> Delete(string securityKey, long projectId)
        {
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var url = Setting.apiURI + "Competition/DeleteProject?securityKey=" + securityKey + "&projectId=" + projectId;
                    HttpResponseMessage response = await _httpClient.GetAsync(url);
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
        /// The caller chooses the status id. The rejection remark is stored and sent whatever
        /// status is given, and it may be null. Status is rebuilt so that only StatusId is set on
        /// it.
        /// </summary>
        public async Task<bool> UpdateProjectStatus(string securityKey, long projectId, long statusId, string rejectRemark)
        {
            this.SecurityKey = securityKey;
            this.ProjectId = projectId;
            this.Status = new Status();
            this.Status.StatusId = statusId;
            this.RejectionRemark = rejectRemark;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/UpdateProjectStatus";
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
        /// The read methods below differ only in endpoint and query parameters. GetProjectById and
        /// GetEvaluationQueByProjectId go through GetProjectDataAsync, and the rest through
        /// GetDataAsync. The two helpers treat the response in the same way.
        /// </summary>
        public async Task<List<ParticipantEntry>> GetAllProjectsBySchoolId(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetAllProjectsBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }
        /// <summary>
        /// Sends only the security key, with no id, and returns whatever list of ParticipantEntry
        /// records the endpoint produces.
        /// </summary>
        public async Task<List<ParticipantEntry>> GetEvaluationQueOptions(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetEvaluationQueOptions?securityKey=" + securityKey);
        }
        /// <summary>
        /// Sends both a participantId and a studentId in the query; the list may be empty when
        /// nothing matches or when the call fails.
        /// </summary>
        public async Task<List<ParticipantEntry>> GetProjectByParticipantId(string securityKey, long participantId, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetProjectByParticipantId?securityKey=" + securityKey + "&participantId=" + participantId + "&studentId=" + studentId);
        }
        public async Task<List<ParticipantEntry>> GetProjectsForEvaluation(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetProjectsForEvaluation?securityKey=" + securityKey);
        }
        public async Task<List<ParticipantEntry>> GetProjectsByGroupId(string securityKey, long groupId)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetProjectsByGroupId?securityKey=" + securityKey + "&groupId=" + groupId);
        }
        /// <summary>
        /// Even for a single-id lookup the result is a list, so the caller takes the first element
        /// and must handle an empty list on not-found or on error.
        /// </summary>
        public async Task<List<ParticipantEntry>> GetProjectById(string securityKey, long projectId, long studentId)
        {
            return await GetProjectDataAsync(Setting.apiURI + "Competition/GetProjectById?securityKey=" + securityKey + "&projectId=" + projectId + "&studentId=" + studentId);
        }
        /// <summary>
        /// The value sent is named allocationId in the query string, and it is the caller's
        /// allocation id, not a project id.
        /// </summary>
        public async Task<List<ParticipantEntry>> GetEvaluationQueByProjectId(string securityKey, long allocationId)
        {
            return await GetProjectDataAsync(Setting.apiURI + "Competition/GetEvaluationQueByProjectId?securityKey=" + securityKey + "&allocationId=" + allocationId);
        }
        public async Task<List<ParticipantEntry>> GetProjectsBySchoolId(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetProjectsBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }
        /// <summary>
        /// Sends only the security key, and returns the list exactly as the server's JSON gives it.
        /// </summary>
        public async Task<List<ParticipantEntry>> GetRandom5Video(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetRandom5Video?securityKey=" + securityKey);
        }
        /// <summary>
        /// The result starts as a new empty list and is replaced only when the body is something
        /// other than exactly "[]". Default deserializer options match JSON names case-sensitively,
        /// so a field arriving as "projectId" rather than "ProjectId" leaves that property at its
        /// default value. On an exception, the empty list is returned after logging.
        /// </summary>
        private async Task<List<ParticipantEntry>> GetDataAsync(string uri)
        {
            List<ParticipantEntry> lstProject = new List<ParticipantEntry>();
            string result = null;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await _httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if ((result == "[]"))
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstProject = JsonSerializer.Deserialize<List<ParticipantEntry>>(result);
                    }
                    return lstProject;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstProject;
                }
            }
        }
        /// <summary>
        /// Same logic as GetDataAsync: "[]" or an exception gives the initial empty list, and any
        /// other body is deserialized as a JSON array of ParticipantEntry.
        /// </summary>
        private async Task<List<ParticipantEntry>> GetProjectDataAsync(string uri)
        {
            List<ParticipantEntry> lstProject = new List<ParticipantEntry>();
            string result = null;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await _httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if ((result == "[]"))
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstProject = JsonSerializer.Deserialize<List<ParticipantEntry>>(result);
                    }
                    return lstProject;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstProject;
                }
            }
        }
    }
}

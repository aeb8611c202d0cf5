/*
 * Client model for projects that talks to two parallel API areas, ScienceExhibition and
 * VidnyanGanga, through near-identical save, update, delete, status, cover image, video and query
 * calls. Write methods first copy their arguments onto this instance's properties, then serialize
 * the whole instance as JSON and POST or PUT it, so any value left by an earlier call on the same
 * instance travels with the next request. Save methods return the raw response body; other writes
 * parse the body as a boolean. Reads go through GetDataAsync or GetProjectDataAsync, which return
 * an empty list for "[]" or after logging any failure.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.ScienceExhibition
{
    public class ScienceProject
    {
        /// <summary>
        /// Set to true by either loader when the body is exactly "[]". Neither loader resets it, so
        /// after one empty result it stays true for the life of the instance.
        /// </summary>
        private bool NoRecordFound;
        public string SecurityKey { get; set; }
        public long ProjectId { get; set; }
        public int ProjectNo { get; set; }
        public string ProjectTitle { get; set; }
        public string ProjectConcept { get; set; }
        public string MaterialUsed { get; set; }
        public string SocietyBenefit { get; set; }
        public string VideoFileName { get; set; }
        public Status Status { get; set; }
        public SchoolReg SchoolReg { get; set; }
        public ProjectGroup Group { get; set; }
        public DateTime ApprovalDate { get; set; }
        public Expert Expert { get; set; }
        /// <summary>
        /// The write methods set neither the participant list nor the participant string, so
        /// whatever the instance already holds is sent as is.
        /// </summary>
        public List<Participant> lstParticipant { get; set; }
        public string Participants { get; set; }
        public List<EvaluationQuestion> lstEvaQuestion { get; set; }
        public decimal PublicRating { get; set; }
        public DateTime CreateTime { get; set; }
        public string CoverImage { get; set; }
        public int Views { get; set; }
        public string RejectionRemark { get; set; }
        /// <summary>
        /// No write method here assigns it; it only gets a value through deserialized responses.
        /// </summary>
        public long AllocationId { get; set; }
        /// <summary>
        /// The two guide teacher name and mobile pairs are assigned together by each of Save,
        /// VGSave, Update and VGUpdate.
        /// </summary>
        public string GuideTeacherName1 { get; set; }
        public string GuideTeacherMobile1 { get; set; }
        public string GuideTeacherName2 { get; set; }
        public string GuideTeacherMobile2 { get; set; }
        /// <summary>
        /// Holds the standard for VidnyanGanga writes, reusing ProjectGroup with only GroupId set.
        /// ScienceExhibition writes leave it untouched.
        /// </summary>
        public ProjectGroup Standard { get; set; }
        public string BoardName { get; set; }

        /// <summary>
        /// Creates a ScienceExhibition project by assigning the arguments and then posting this
        /// instance. It returns the response body unparsed, or "0" when the request or the read
        /// fails, so a server body of "0" and a failure look alike to the caller.
        /// </summary>
        public async Task<string> Save(string securityKey, string projectTitle, string projectConcept, long groupId,
            string materialUsed, string societyBenefit, string schoolName, string guideTeacherName1, string guideTeacherMobile1, string guideTeacherName2, string guideTeacherMobile2, long schoolId)
        {
            SecurityKey = securityKey;
            ProjectTitle = projectTitle;
            ProjectConcept = projectConcept;
            // A fresh ProjectGroup replaces any earlier one, with only GroupId assigned.
            Group = new ProjectGroup { GroupId = groupId };
            MaterialUsed = materialUsed;
            SocietyBenefit = societyBenefit;
            // Unlike VGSave, this path sends the school name along with the id.
            SchoolReg = new SchoolReg() { SchoolName = schoolName, SchoolId = schoolId };
            // Both save paths submit a new project with status 13. Update and the status methods
            // take the status from the caller instead.
            Status = new Status() { StatusId = 13 };
            this.GuideTeacherName1 = guideTeacherName1;
            this.GuideTeacherName2 = guideTeacherName2;
            this.GuideTeacherMobile1 = guideTeacherMobile1;
            this.GuideTeacherMobile2 = guideTeacherMobile2;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // Serializes every public property, including ones this method did not set,
                    // such as Standard, BoardName or Expert left from an earlier call on the same
                    // instance.
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(Setting.apiURI + "ScienceExhibition/SaveProject", content);
                    // Whatever the body holds, a success value or an error page, comes back
                    // unchanged as the result string.
                    return await response.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return "0";
                }
            }
        }
        /// <summary>
        /// VidnyanGanga counterpart of Save. It sends the same fields plus board name and standard,
        /// identifies the school by id only, and returns the same raw body or "0".
        /// </summary>
        public async Task<string> VGSave(string securityKey, string projectTitle, string projectConcept, long groupId,
            string materialUsed, string societyBenefit, long schoolId, string guideTeacherName1, string guideTeacherMobile1, string guideTeacherName2, string guideTeacherMobile2, string boardName, long standardId)
        {
            SecurityKey = securityKey;
            ProjectTitle = projectTitle;
            ProjectConcept = projectConcept;
            Group = new ProjectGroup { GroupId = groupId };
            MaterialUsed = materialUsed;
            SocietyBenefit = societyBenefit;
            SchoolReg = new SchoolReg() { SchoolId = schoolId };
            Status = new Status() { StatusId = 13 };
            GuideTeacherName1 = guideTeacherName1;
            GuideTeacherName2 = guideTeacherName2;
            GuideTeacherMobile1 = guideTeacherMobile1;
            GuideTeacherMobile2 = guideTeacherMobile2;
            // The standard id travels in a ProjectGroup's GroupId, the same type used for Group.
            Standard = new ProjectGroup() { GroupId = standardId };
            BoardName = boardName;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(Setting.apiURI + "VidnyanGanga/SaveProject", content);
                    return await response.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return "0";
                }
            }
        }
        /// <summary>
        /// Overwrites the ScienceExhibition project identified by projectId with the given fields,
        /// status, rejection remark and approving expert, using PUT. It returns true only when the
        /// body reads as true, ignoring case. Any other text throws FormatException inside the try,
        /// which is logged and gives false.
        /// </summary>
        public async Task<bool> Update(string securityKey, long projectId, string projectTitle, string projectConcept, long groupId,
            string materialUsed, string societyBenefit, long schoolId, long statusId, string rejectRemark, long approvedById, string guideTeacherName1, string guideTeacherMobile1, string guideTeacherName2, string guideTeacherMobile2, string schoolName)
        {
            SecurityKey = securityKey;
            ProjectId = projectId;
            ProjectTitle = projectTitle;
            ProjectConcept = projectConcept;
            Group = new ProjectGroup { GroupId = groupId };
            MaterialUsed = materialUsed;
            SocietyBenefit = societyBenefit;
            // SchoolName rides along with the id here, as in Save.
            SchoolReg = new SchoolReg() { SchoolId = schoolId, SchoolName = schoolName };
            // The status is the caller's value, not the fixed 13 used by the save methods.
            Status = new Status() { StatusId = statusId };
            RejectionRemark = rejectRemark;
            // approvedById is sent as the Expert's id, and ExpertId is the only member set on the
            // new Expert.
            Expert = new Expert { ExpertId = approvedById };
            GuideTeacherName1 = guideTeacherName1;
            GuideTeacherName2 = guideTeacherName2;
            GuideTeacherMobile1 = guideTeacherMobile1;
            GuideTeacherMobile2 = guideTeacherMobile2;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(Setting.apiURI + "ScienceExhibition/UpdateProject", content);
                    // Convert.ToBoolean on a string accepts only true or false, ignoring case and
                    // surrounding whitespace. A quoted JSON string or an empty body throws and
                    // falls to the catch.
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// VidnyanGanga counterpart of Update. It also sends board name and standard, but unlike
        /// Update it takes no school name, so SchoolReg holds only the id.
        /// </summary>
        public async Task<bool> VGUpdate(string securityKey, long projectId, string projectTitle, string projectConcept, long groupId,
            string materialUsed, string societyBenefit, long schoolId, long statusId, string rejectRemark, long approvedById, string guideTeacherName1, string guideTeacherMobile1, string guideTeacherName2, string guideTeacherMobile2, string boardName, long standardId)
        {
            SecurityKey = securityKey;
            ProjectId = projectId;
            ProjectTitle = projectTitle;
            ProjectConcept = projectConcept;
            Group = new ProjectGroup { GroupId = groupId };
            MaterialUsed = materialUsed;
            SocietyBenefit = societyBenefit;
            SchoolReg = new SchoolReg() { SchoolId = schoolId };
            Status = new Status() { StatusId = statusId };
            RejectionRemark = rejectRemark;
            Expert = new Expert { ExpertId = approvedById };
            GuideTeacherName1 = guideTeacherName1;
            GuideTeacherName2 = guideTeacherName2;
            GuideTeacherMobile1 = guideTeacherMobile1;
            GuideTeacherMobile2 = guideTeacherMobile2;
            // Only VGSave and VGUpdate assign Standard and BoardName. Update on a fresh instance
            // therefore sends Standard as null.
            Standard = new ProjectGroup() { GroupId = standardId };
            BoardName = boardName;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(Setting.apiURI + "VidnyanGanga/UpdateProject", content);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// Deletes through a GET with the key and project id in the query string. No body is sent,
        /// and the instance's properties are neither read nor changed. It returns true only when
        /// the response body reads as true.
        /// </summary>
        public async Task<bool> Delete(string securityKey, long projectId)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(Setting.apiURI + "ScienceExhibition/DeleteProject?securityKey=" + securityKey + "&projectId=" + projectId.ToString());

                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// Same as Delete, against the VidnyanGanga path.
        /// </summary>
        public async Task<bool> VGDelete(string securityKey, long projectId)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(Setting.apiURI + "VidnyanGanga/DeleteProject?securityKey=" + securityKey + "&projectId=" + projectId.ToString());

                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// Both participant lookups pass the key and id in the query string and use GetDataAsync,
        /// so an empty result sets NoRecordFound.
        /// </summary>
        public async Task<List<ScienceProject>> GetVGProjectByParticipantId(string securityKey, long participantId)
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetProjectByParticipantId?securityKey=" + securityKey + "&participantId=" + participantId.ToString());
        }
        public async Task<List<ScienceProject>> GetProjectByParticipantId(string securityKey, long participantId)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetProjectByParticipantId?securityKey=" + securityKey + "&participantId=" + participantId.ToString());
        }


        /// <summary>
        /// Only the key, project id, status and remark are assigned before the PUT. Because the
        /// whole instance is serialized, titles, school or video names left from earlier calls are
        /// sent too.
        /// </summary>
        public async Task<bool> UpdateProjectStatus(string securityKey, long projectId, long statusId, string rejectRemark)
        {
            SecurityKey = securityKey;
            ProjectId = projectId;
            Status = new Status { StatusId = statusId };
            RejectionRemark = rejectRemark;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(Setting.apiURI + "ScienceExhibition/UpdateProjectStatus", content);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// VidnyanGanga counterpart of UpdateProjectStatus, with the same inputs and result rules.
        /// </summary>
        public async Task<bool> UpdateVGProjectStatus(string securityKey, long projectId, long statusId, string rejectRemark)
        {
            SecurityKey = securityKey;
            ProjectId = projectId;
            Status = new Status { StatusId = statusId };
            RejectionRemark = rejectRemark;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(Setting.apiURI + "VidnyanGanga/UpdateProjectStatus", content);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// The evaluation lists need a key; the group-based lists below do not.
        /// </summary>
        public async Task<List<ScienceProject>> GetProjectsForEvaluation(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetProjectsForEvaluation?securityKey=" + securityKey);
        }
        public async Task<List<ScienceProject>> GetVGProjectsForEvaluation(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetProjectsForEvaluation?securityKey=" + securityKey);
        }

        /// <summary>
        /// Sends only the group id, with no security key.
        /// </summary>
        public async Task<List<ScienceProject>> GetProjectsByGroupId(long groupId)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetProjectsByGroupId?groupId=" + groupId.ToString());
        }

        /// <summary>
        /// Takes no group id at all; the URL carries no query string.
        /// </summary>
        public async Task<List<ScienceProject>> GetVGProjectsByGroupId()
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetProjectsByGroupId");
        }
        /// <summary>
        /// The by-id and by-student lookups use GetProjectDataAsync and return a list rather than a
        /// single project; a body of "[]" gives an empty list.
        /// </summary>
        public async Task<List<ScienceProject>> GetProjectById(long projectId)
        {
            return await GetProjectDataAsync(Setting.apiURI + "ScienceExhibition/GetProjectById?projectId=" + projectId.ToString());
        }
        public async Task<List<ScienceProject>> GetProjectByStudentId(long StudentId)
        {
            return await GetProjectDataAsync(Setting.apiURI + "ScienceExhibition/GetProjectByStudentId?studentId=" + StudentId.ToString());
        }
        public async Task<List<ScienceProject>> GetVGProjectById(long projectId)
        {
            return await GetProjectDataAsync(Setting.apiURI + "VidnyanGanga/GetProjectById?projectId=" + projectId.ToString());
        }


        /// <summary>
        /// The query carries allocationId along with the key; no project id is sent.
        /// </summary>
        public async Task<List<ScienceProject>> GetEvaluationQueByProjectId(string securityKey, long allocationId)
        {
            return await GetProjectDataAsync(Setting.apiURI + "ScienceExhibition/GetEvaluationQueByProjectId?securityKey=" + securityKey +
                "&allocationId=" + allocationId.ToString());
        }
        public async Task<List<ScienceProject>> GetVGEvaluationQueByProjectId(string securityKey, long allocationId)
        {
            return await GetProjectDataAsync(Setting.apiURI + "VidnyanGanga/GetEvaluationQueByProjectId?securityKey=" + securityKey +
                "&allocationId=" + allocationId.ToString());
        }

        /// <summary>
        /// The ScienceExhibition school query sends no key; the VidnyanGanga one below adds it
        /// before the school id.
        /// </summary>
        public async Task<List<ScienceProject>> GetProjectsBySchoolId(long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetProjectsBySchoolId?schoolId=" + schoolId.ToString());
        }
        public async Task<List<ScienceProject>> GetVGProjectsBySchoolId(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetProjectsBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId.ToString());
        }


        public async Task<List<ScienceProject>> GetRecentProjects(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetRecentProjects?securityKey=" + securityKey);
        }

        /// <summary>
        /// Shared loader for list queries. It GETs the URI and deserializes the body into projects,
        /// unless the body is exactly "[]".
        /// </summary>
        private async Task<List<ScienceProject>> GetDataAsync(string uri)
        {
            List<ScienceProject> lstProject = new List<ScienceProject>();
            string jsonData = null;
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    jsonData = await response.Content.ReadAsStringAsync();
                    // Only the exact text "[]" counts as no records. "[ ]" deserializes to an
                    // empty list without setting NoRecordFound, and "null" deserializes to null,
                    // which is returned.
                    if (jsonData == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstProject = JsonSerializer.Deserialize<List<ScienceProject>>(jsonData);
                    }
                    // On the "[]" path this is still the empty list created above, never null.
                    return lstProject;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    // lstProject is replaced only by a finished Deserialize call, so here it is
                    // still the empty list created above.
                    return lstProject;
                }
            }
        }
        /// <summary>
        /// Records a cover image name for a project using PUT. Only the key, id and image name are
        /// assigned, but the full instance is serialized.
        /// </summary>
        public async Task<bool> UpdateCoverImageName(string securityKey, long projectId, string coverImage)
        {
            SecurityKey = securityKey;
            ProjectId = projectId;
            CoverImage = coverImage;


            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    // A failed request and a server answer of false both come back as false, so
                    // the two cannot be told apart.
                    HttpResponseMessage response = await client.PutAsync(Setting.apiURI + "ScienceExhibition/UpdateCoverImageName", content);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// VidnyanGanga counterpart of UpdateCoverImageName.
        /// </summary>
        public async Task<bool> UpdateVGCoverImageName(string securityKey, long projectId, string coverImage)
        {
            SecurityKey = securityKey;
            ProjectId = projectId;
            CoverImage = coverImage;


            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(Setting.apiURI + "VidnyanGanga/UpdateCoverImageName", content);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// Stores the video file name against the ScienceExhibition path, the same way the cover
        /// image methods store theirs. It returns true only for a body reading true.
        /// </summary>
        public async Task<bool> UpdateVideoFileName(string securityKey, long projectId, string videoName)
        {
            SecurityKey = securityKey;
            ProjectId = projectId;
            VideoFileName = videoName;


            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(Setting.apiURI + "ScienceExhibition/UpdateVideoFileName", content);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// VidnyanGanga counterpart of UpdateVideoFileName.
        /// </summary>
        public async Task<bool> UpdateVGVideoFileName(string securityKey, long projectId, string videoName)
        {
            SecurityKey = securityKey;
            ProjectId = projectId;
            VideoFileName = videoName;


            using (HttpClient client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PutAsync(Setting.apiURI + "VidnyanGanga/UpdateVideoFileName", content);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
                    {
                        return true;
                    }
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
        /// Same steps and results as GetDataAsync, including setting NoRecordFound on "[]". The
        /// by-id, by-student and evaluation-question queries go through it.
        /// </summary>
        private async Task<List<ScienceProject>> GetProjectDataAsync(string uri)
        {
            List<ScienceProject> lstProject = new List<ScienceProject>();
            string jsonData = null;
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(uri);
                    jsonData = await response.Content.ReadAsStringAsync();
                    if (jsonData == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        // For the evaluation-question queries, lstEvaQuestion is filled only if
                        // the JSON has a property with exactly that name, since System.Text.Json
                        // matches names case-sensitively by default.
                        lstProject = JsonSerializer.Deserialize<List<ScienceProject>>(jsonData);
                    }
                    return lstProject;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    // Logs the inner exception if present, otherwise the exception itself, then
                    // returns the still-empty list.
                    return lstProject;
                }
            }
        }
    }
}

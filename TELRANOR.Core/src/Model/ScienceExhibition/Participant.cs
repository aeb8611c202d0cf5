/*
 * Registers, updates and looks up project participants through the web API, for both the
 * ScienceExhibition and VidnyanGanga route groups. Save, VGSave, Update and VGUpdate copy their
 * arguments into this instance and attach a new ScienceProject holding only the project id. They
 * then serialize the whole object as JSON and send it, the save methods by POST and the update
 * methods by PUT, reading the reply body as a boolean. The lookup methods only build a query URL
 * and pass it to GetDataAsync, which returns the parsed list. Every failure is logged through
 * ExceptionLog and surfaces as false or an empty list.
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
    public class Participant
    {
        public string SecurityKey { get; set; }
        public long ParticipantId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Joins the three name parts with single spaces without checking for blanks: first name A,
        /// no middle name and last name B gives A, two spaces, B, and a null part joins as empty
        /// text. Having only a getter, it is written out by System.Text.Json when serializing and
        /// skipped when reading.
        /// </summary>
        public string FullName
        {
            get
            {
                return (FirstName + " " + MiddleName + " " + LastName);
            }
        }
        public string MobileNo { get; set; }
        public string Standard { get; set; }
        public Member Member { get; set; }        
        public ScienceProject ScienceProject { get; set; }

        #region Save
        /// <summary>
        /// ParticipantId is not assigned here, so the request carries whatever value this instance
        /// already holds, 0 on a fresh instance; Member likewise goes out unchanged.
        /// </summary>
        public async Task<bool> Save(string securityKey, string firstName, string middleName, string lastName, string standard,
                                     string mobileNo, long projectId)
        {
            SecurityKey = securityKey;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Standard = standard;
            MobileNo = mobileNo;
            // Replacing ScienceProject rather than editing it means only ProjectId is set on the
            // object sent; other project fields keep their defaults.
            this.ScienceProject = new ScienceProject();
            this.ScienceProject.ProjectId = projectId;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // Create url
                    string url = Setting.apiURI + "ScienceExhibition/SaveParticipant";

                    // Serialized after all assignments, so the JSON reflects the arguments just
                    // given along with any other properties already on the instance.
                    string serializedData = JsonSerializer.Serialize(this);

                    // Post data to api
                    var response = await client.PostAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    // Read regardless of HTTP status; a body other than true or false (any letter
                    // case, surrounding whitespace allowed) makes Convert.ToBoolean throw, and the
                    // catch returns false.
                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    if (Convert.ToBoolean(data))
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Logs the inner exception if present, else the outer one; the caller only sees
                // false.
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Identical to Save apart from the VidnyanGanga route.
        /// </summary>
        public async Task<bool> VGSave(string securityKey, string firstName, string middleName, string lastName, string standard,
                                     string mobileNo, long projectId)
        {
            SecurityKey = securityKey;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Standard = standard;
            MobileNo = mobileNo;
            this.ScienceProject = new ScienceProject();
            this.ScienceProject.ProjectId = projectId;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // Create url
                    string url = Setting.apiURI + "VidnyanGanga/SaveParticipant";

                    string serializedData = JsonSerializer.Serialize(this);

                    // Post data to api
                    var response = await client.PostAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    if (Convert.ToBoolean(data))
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Unlike Save, sets ParticipantId so the request names the record to change, and sends it
        /// with PUT.
        /// </summary>
        public async Task<bool> Update(string securityKey, long participantId, string firstName, string middleName, string lastName, string standard,
                                       string mobileNo, long projectId)
        {
            SecurityKey = securityKey;
            ParticipantId = participantId;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Standard = standard;
            MobileNo = mobileNo;
            this.ScienceProject = new ScienceProject();
            this.ScienceProject.ProjectId = projectId;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // Create url
                    string url = Setting.apiURI + "ScienceExhibition/UpdateParticipant";

                    string serializedData = JsonSerializer.Serialize(this);

                    // Post data to api
                    var response = await client.PutAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    if (Convert.ToBoolean(data))
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// VidnyanGanga counterpart of Update, also sent with PUT.
        /// </summary>
        public async Task<bool> VGUpdate(string securityKey, long participantId, string firstName, string middleName, string lastName, string standard,
                                       string mobileNo, long projectId)
        {
            SecurityKey = securityKey;
            ParticipantId = participantId;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Standard = standard;
            MobileNo = mobileNo;
            this.ScienceProject = new ScienceProject();
            this.ScienceProject.ProjectId = projectId;

            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // Create url
                    string url = Setting.apiURI + "VidnyanGanga/UpdateParticipant";

                    string serializedData = JsonSerializer.Serialize(this);

                    // Post data to api
                    var response = await client.PutAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    if (Convert.ToBoolean(data))
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }
        #endregion

        #region Get
        /// <summary>
        /// Takes an int project number, whereas GetParticipantByProjectId takes a long projectId;
        /// both are appended to the query string as decimal text.
        /// </summary>
        public async Task<List<Participant>> GetGuideTeacherByProjectNo(string securityKey, int projectNo)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetGuideTeacherByProjectNo?securityKey=" + securityKey + "&projectNo=" + projectNo);
        }

        public async Task<List<Participant>> GetVGGuideTeacherByProjectNo(string securityKey, int projectNo)
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetGuideTeacherByProjectNo?securityKey=" + securityKey + "&projectNo=" + projectNo);
        }

        /// <summary>
        /// The list is empty both when the server replies [] and when the call fails, so an empty
        /// result does not tell the two apart.
        /// </summary>
        public async Task<List<Participant>> GetPendingCertificates(string securityKey, int projectNo)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetPendingCertificates?securityKey=" + securityKey + "&projectNo=" + projectNo);
        }

        public async Task<List<Participant>> GetVGPendingCertificates(string securityKey, int projectNo)
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetPendingCertificates?securityKey=" + securityKey + "&projectNo=" + projectNo);
        }

        public async Task<List<Participant>> GetParticipantByProjectId(string securityKey, long projectId)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetParticipantByProjectId?securityKey=" + securityKey + "&projectId=" + projectId);
        }

        /// <summary>
        /// The only lookup here keyed by student id; this class has no VidnyanGanga variant of it.
        /// </summary>
        public async Task<List<Participant>> GetParticipantByStudentId(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetParticipantByStudentId?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        public async Task<List<Participant>> GetVGParticipantByProjectId(string securityKey, long projectId)
        {
            return await GetDataAsync(Setting.apiURI + "VidnyanGanga/GetParticipantByProjectId?securityKey=" + securityKey + "&projectId=" + projectId);
        }
        #endregion

        /// <summary>
        /// Common method to fetch data asynchronously
        /// </summary>
        /// <param name="uri">Url of api</param>
        /// <returns></returns>
        private async Task<List<Participant>> GetDataAsync(string uri)
        {
            // Created up front so the [] reply and the catch block return the same fresh empty
            // list.
            List<Participant> lstParticipant = new List<Participant>();

            string data = null;
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(uri);

                    data = await response.Content.ReadAsStringAsync();

                    // Exact text match: a whitespace-padded [] goes on to Deserialize, which also
                    // yields an empty list, while a body of null deserializes to null.
                    if (data != "[]")
                    {
                        // Deserialize then store object in list of type Participant
                        return JsonSerializer.Deserialize<List<Participant>>(data);
                    }
                    else
                    {
                        return lstParticipant;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return lstParticipant;
            }
        }
    }
}

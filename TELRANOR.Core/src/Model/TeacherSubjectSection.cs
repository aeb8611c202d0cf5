/*
 * Assigns a teacher's subject to a class section through its standard mapping and a staff record.
 * Save posts a list of assignments as one JSON array, and Update PUTs this instance after
 * overwriting its id, key and staff. Both read the reply body as a boolean. The two lookups build
 * GET query URLs for GetDataAsync, which returns a list, or an empty list on "[]" or on any error,
 * which is logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Task;

namespace TELRANOR.Core.Model
{
    public class TeacherSubjectSection
    {
        #region Properties
        public string SecurityKey { get; set; }
        public long TeacherSubjectSectionId { get; set; }
        public TeacherStandardMapping TeacherStandardMapping { get; set; }
        public SchoolStaff SchoolStaff { get; set; }
        /// <summary>
        /// Typed as SchoolDivision and serialized under the property name SchoolClassSection.
        /// </summary>
        public SchoolDivision SchoolClassSection { get; set; }
        public Subject Subject { get; set; }
        public bool IsRemove { get; set; }
        public StudentTask Task { get; set; }
        #endregion

        #region functions
        /// <summary>
        /// The whole list goes in one POST. If the body cannot be parsed as a boolean, the
        /// exception is logged and false is returned, so false covers a server refusal as well as a
        /// transport or parse failure.
        /// </summary>
        public async Task<bool> Save(List<TeacherSubjectSection> lstTeacherSubjectSection)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string json = "";
                    json = JsonSerializer.Serialize(lstTeacherSubjectSection);
                    var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(Setting.apiURI + "user/SaveTeacherSubject", stringContent);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Mutates the instance it is called on. The id and key are overwritten, and SchoolStaff is
        /// replaced by a new object holding only StaffId, which discards any staff fields set
        /// before. All other properties, such as Subject or IsRemove, are serialized as they
        /// currently stand, so reusing an instance from a lookup also sends its loaded values.
        /// </summary>
        public async Task<bool> Update(string securityKey, long teacherSubjectSectionId, long staffId)
        {
            this.TeacherSubjectSectionId = teacherSubjectSectionId;           
            this.SecurityKey = securityKey;
            this.SchoolStaff = new SchoolStaff();            
            this.SchoolStaff.StaffId = staffId;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string json = "";
                    // Because this instance is serialized rather than a fresh object, the
                    // assignments above must come before this line.
                    json = JsonSerializer.Serialize(this);
                    var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PutAsync(Setting.apiURI + "Client/UpdateTeacherSectionSubject", stringContent);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        public async Task<List<TeacherSubjectSection>> GetTeacherSubject(string securityKey, long teacherId, long divisionId)
        {
            return await GetDataAsync(Setting.apiURI + "user/GetTeacherSubject?securityKey=" + securityKey + "&teacherId=" + teacherId+"&divisionId="+ divisionId);
        }

        /// <summary>
        /// The parameters come in class, section, school, language order, but the query string is
        /// built as school, language, class, section. Only the names matter to the query, yet
        /// callers must pass arguments in parameter order.
        /// </summary>
        public async Task<List<TeacherSubjectSection>> GetClassSectionBySchoolId(string securityKey, long classId,long sectionId,long schoolId,long languageId)
        {
            return await GetDataAsync(Setting.apiURI + "Client/GetTeacherSubjectBySectionId?securityKey=" + securityKey + "&schoolId=" + schoolId + "&languageId=" + languageId + "&classId=" + classId + "&sectionId=" + sectionId);
        }
                
        private async Task<List<TeacherSubjectSection>> GetDataAsync(string uri)
        {
            List<TeacherSubjectSection> lstTeacherSubjectSection = new List<TeacherSubjectSection>();
            string s = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (s != "[]")
                    {
                        return JsonSerializer.Deserialize<List<TeacherSubjectSection>>(s);
                    }
                    else
                    {
                        return lstTeacherSubjectSection;
                    }

                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstTeacherSubjectSection;
                }
            }
        }
        #endregion
    }
}

/*
 * Links a teacher to a standard (class), board, school and medium, with an IsRemove flag. Two GET
 * lookups by teacher id go through GetDataAsync, which returns a list, or an empty list on "[]" or
 * on any error, which is logged. Save posts a whole list of mappings as one JSON array in a single
 * request and returns the server's boolean reply.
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
    public class TeacherStandardMapping
    {
        #region properties
        public string SecurityKey { get; set; }
        public long TeacherStandardMappingId{ get; set; }
        public Student Teacher { get; set; }
        /// <summary>
        /// Under default System.Text.Json matching, the JSON key for this property must be exactly
        /// "Stanadard".
        /// </summary>
        public SchoolClass Stanadard { get; set; }
        public SchoolBoard Board { get; set; }
        public School School { get; set; }
        public DateTime CreateTime { get; set; }
        public Member Member { get; set; }
        public StudentTask Task { get; set; }
        public LearningMedium LearningMedium { get; set; }
        /// <summary>
        /// Sent to the server with the other fields when saving; nothing in this class reads it.
        /// </summary>
        public bool IsRemove { get; set; }
        #endregion

        #region functions
        public async Task<List<TeacherStandardMapping>> GetTeacherStandard(string securityKey, long teacherId)
        {
            return await GetDataAsync(Setting.apiURI + "User/GetTeacherStandard?securityKey=" + securityKey + "&teacherId=" + teacherId);
        }

        public async Task<List<TeacherStandardMapping>> GetStandardByTeacherId(string securityKey, long teacherId)
        {
            return await GetDataAsync(Setting.apiURI + "User/GetStandardByTeacherId?securityKey=" + securityKey + "&teacherId=" + teacherId);
        }

        /// <summary>
        /// Follows the same fetch pattern as the other models, and here exceptions are logged
        /// before the empty list is returned.
        /// </summary>
        private async Task<List<TeacherStandardMapping>> GetDataAsync(string uri)
        {
            List<TeacherStandardMapping> lstTeacherStandardMapping = new List<TeacherStandardMapping>();
            string s = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (s != "[]")
                    {
                        return JsonSerializer.Deserialize<List<TeacherStandardMapping>>(s);
                    }
                    else
                    {
                        return lstTeacherStandardMapping;
                    }

                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstTeacherStandardMapping;
                }
            }
        }

        /// <summary>
        /// Serializes the list itself, so the body is a JSON array of mapping objects. Two mappings
        /// give [{...},{...}], and an empty list sends []. The reply goes through
        /// Convert.ToBoolean, so anything other than true or false text in any case throws, is
        /// logged and returns false.
        /// </summary>
        public async Task<bool> Save(List<TeacherStandardMapping> teacherStandardMapping)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string json = "";
                    json = JsonSerializer.Serialize(teacherStandardMapping);
                    var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(Setting.apiURI + "User/SaveTeacherStandard", stringContent);
                    string result = await response.Content.ReadAsStringAsync();
                    return Convert.ToBoolean(result);

                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        #endregion
    }
}

/*
 * Subject model that also carries per-student score fields and a selection flag, plus three GET
 * lookups. Each public method builds a query URL under Setting.apiURI, and GetDataAsync returns
 * the deserialized List<Subject>. It returns an empty list for a "[]" body and for any exception,
 * and exceptions are not logged here.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class Subject
    {
        #region properties
        public string SecurityKey { get; set; }
        public Int64 SubjectId { get; set; }
        public String SubjectName { get; set; }
        public String EnglishName { get; set; }
        public string IconName { get; set; }
        public int Questions { get; set; }
        public int CorrectAns { get; set; }
        public double Score { get; set; }
        public bool IsChecked { get; set; }
        #endregion

        #region functions
        public async Task<List<Subject>> GetSubjectScore(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "Galravo/GetSubjectScore?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        /// <summary>
        /// Calls the Galravo/GetSubject endpoint, putting the three ids into the query in standard,
        /// board, medium order, the same order as the parameters.
        /// </summary>
        public async Task<List<Subject>> GetGalravoSubject(string securityKey, long standardId, long boardId, long mediumId)
        {
            return await GetDataAsync(Setting.apiURI + "Galravo/GetSubject?securityKey=" + securityKey + "&standardId=" + standardId + "&boardId=" + boardId + "&mediumId=" + mediumId);
        }

        public async Task<List<Subject>> GetSubjectByTeacherId(string securityKey, long teacherId, long divisionId)
        {
            return await GetDataAsync(Setting.apiURI + "Galravo/GetSubjectByTeacherId?securityKey=" + securityKey + "&teacherId=" + teacherId + "&divisionId=" + divisionId);
        }

        /// <summary>
        /// JSON keys are matched to property names with System.Text.Json's default case-sensitive
        /// rule, so a key "subjectName" leaves SubjectName null.
        /// </summary>
        private async Task<List<Subject>> GetDataAsync(string uri)
        {
            List<Subject> lstSubject = new List<Subject>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // GetAsync does not raise on an error status. The error body is therefore
                    // parsed, and if it is not a JSON array it throws into the catch.
                    result = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Subject>>(result);
                    }
                    else
                    {
                        return lstSubject;
                    }

                }
                catch (Exception)
                {
                    return lstSubject;
                }
            }
        }
        #endregion
    }
}

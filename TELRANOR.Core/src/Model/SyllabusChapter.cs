/*
 * Chapter model carrying the chapter's identity, its subject, class, board and medium, and
 * per-student score and activity counts, plus seven GET lookups. Every public method builds a
 * galravo/ query URL under Setting.apiURI and hands it to GetDataAsync. That method returns the
 * deserialized List<SyllabusChapter>, or an empty list for a "[]" body or any exception, and
 * exceptions are not logged here.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Task;

namespace TELRANOR.Core.Model
{
    public class SyllabusChapter
    {
        #region Properties
        public string SecurityKey { get; set; }
        public long ChapterId { get; set; }
        public String ChapterName { get; set; }
        public int ChapterNo { get; set; }
        public bool IsChecked { get; set; }
        public Subject Subject { get; set; }
        public SchoolClass Class { get; set; }
        public SchoolBoard Board { get; set; }
        public LearningMedium LearningMedium { get; set; }
        public Student Student{ get; set; }
        public int Questions { get; set; }
        public int CorrectAns { get; set; }
        public double Score { get; set; }
        public SchoolDivision SchoolDivision { get; set; }
        public StudentTask Task { get; set; }
        public int TotalAssessment { get; set; }
        public int TotalActivity { get; set; }
        public int TotalRevisionTest { get; set; }
        #endregion

        #region functions

        /// <summary>
        /// Takes subjectId before studentId, while GetChapterScoreBySubjectId takes them the other
        /// way round. Both are long, so swapped arguments still compile.
        /// </summary>
        public async Task<List<SyllabusChapter>> GetSubjectwiseChapterStatus(string securityKey, long subjectId, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetSubjectwiseChapterStatus?securityKey=" + securityKey + "&subjectId=" + subjectId+ "&studentId=" + studentId);
        }

        public async Task<List<SyllabusChapter>> GetChapterScoreBySubjectId(string securityKey, long studentId, long subjectId)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetChapterScoreBySubjectId?securityKey=" + securityKey + "&studentId=" + studentId + "&subjectId=" + subjectId);
        }

        /// <summary>
        /// The bool is concatenated using its ToString form, so true gives
        /// "&amp;isWeaknessRpt=True" with a capital T.
        /// </summary>
        public async Task<List<SyllabusChapter>> GetChapterScore(string securityKey, long studentId, bool isWeaknessRpt)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetChapterScore?securityKey=" + securityKey + "&studentId=" + studentId + "&isWeaknessRpt=" + isWeaknessRpt);
        }

        public async Task<List<SyllabusChapter>> GetSubjectwiseLearnedChapter(string securityKey, long subjectId, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetSubjectwiseLearnedChapter?securityKey=" + securityKey + "&subjectId=" + subjectId + "&studentId=" + studentId);
        }

        public async Task<List<SyllabusChapter>> GetSubjectwiseUnlearnedChapter(string securityKey, long subjectId, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetSubjectwiseUnlearnedChapter?securityKey=" + securityKey + "&subjectId=" + subjectId + "&studentId=" + studentId);
        }

            /// <summary>
            /// Keyed by division id instead of student id; otherwise it is built like
            /// GetSubjectwiseUnlearnedChapter.
            /// </summary>
            public async Task<List<SyllabusChapter>> GetTeacherSubjectwiseUnlearnedChapter(string securityKey, long subjectId, long divisionId)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetTeacherSubjectwiseUnlearnedChapter?securityKey=" + securityKey + "&subjectId=" + subjectId + "&divisionId=" + divisionId);
        }

        /// <summary>
        /// Calls the galravo/GetSubjectwiseChapter endpoint and needs only the subject id.
        /// </summary>
        public async Task<List<SyllabusChapter>> GetGalravoSubjectwiseChapter(string securityKey, long subjectId)
        {
            return await GetDataAsync(Setting.apiURI + "galravo/GetSubjectwiseChapter?securityKey=" + securityKey + "&subjectId=" + subjectId);
        }
     

        /// <summary>
        /// The outer await gets the response and the inner await reads its body. A non-success
        /// status does not throw, so an error body reaches the check below, and if it is not a JSON
        /// array it fails deserialization into the catch.
        /// </summary>
        private async Task<List<SyllabusChapter>> GetDataAsync(string uri)
        {
            List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
            string s = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
                    // Only the literal "[]" is short-circuited. Whitespace variants go through
                    // Deserialize and also yield an empty list.
                    if (s != "[]")
                    {
                        return JsonSerializer.Deserialize<List<SyllabusChapter>>(s);
                    }
                    else
                    {
                        return lstChapter;
                    }

                }
                catch (Exception)
                {
                    return lstChapter;
                }
            }
        }
        #endregion
    }
}

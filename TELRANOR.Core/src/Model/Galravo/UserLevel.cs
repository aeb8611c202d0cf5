/*
 * Fetches Galravo level rows for a student, a class or a school from the web API and maps each
 * JSON reply onto this same class. Each public method builds a GET URL under Setting.apiURI, with
 * the security key and ids in the query, and passes it to GetDataAsync, which reads the body and
 * deserializes it as a list. An exact "[]" reply, a body that fails to parse and a failed request
 * all come back as an empty list without logging, so a caller cannot tell "no data" from an error.
 * The methods read no field of the object they are called on, so any UserLevel instance, even an
 * empty one, can call them.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    /// <summary>
    /// One Galravo level of a student on a chapter, with its progress and score. The rank lists
    /// reuse the same shape, one row per student.
    /// </summary>
    public class UserLevel
    {
        public long UserLevelId { get; set; }
        public int LevelNo { get; set; }
        public LevelType LevelType { get; set; }
        /// <summary>
        /// 173 means the level can still be submitted, 174 that it is done.
        /// </summary>
        public Status LevelStatus { get; set; }
        public SyllabusChapter Chapter { get; set; }
        public Student Student { get; set; }
        public int TotalQues { get; set; }
        public int SolvedQues { get; set; }
        public int CorrectAns { get; set; }
        public double Score { get; set; }
        public DateTime CreateTime { get; set; }
        public string BackgroundColor { get; set; }
        public string FontColor { get; set; }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when no row comes back, because GetDataAsync turns
        /// both "[]" and any failure into an empty list.
        /// </summary>
        public async Task<UserLevel> GetGalravoUserLevelById(string securityKey, long userLevelId)
        {
            List<UserLevel> lstUserLevel = await GetDataAsync(Setting.apiURI + $"galravo/GetGalravoUserLevelById?securityKey={securityKey}&userLevelId={userLevelId}");

            return lstUserLevel[0];
        }

        /// <summary>
        /// This sends a GET like the other methods. The list returned is whatever rows the reply
        /// holds, or an empty list on any failure.
        /// </summary>
        public async Task<List<UserLevel>> GenerateUserLevel(string securityKey, long studentId, long divisionId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GenerateUserLevel?securityKey={securityKey}&studentId={studentId}&divisionId={divisionId}");
        }

        public async Task<List<UserLevel>> GetUserGalravoAssignmentLevels(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetUserGalravoAssignmentLevels?securityKey={securityKey}&studentId={studentId}");
        }

        public async Task<List<UserLevel>> GetGalravoLevelScore(string securityKey, long userLevelId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetGalravoLevelScore?securityKey={securityKey}&userLevelId={userLevelId}");
        }

        public async Task<List<UserLevel>> GetLevelScoreByChapterId(string securityKey, long studentId, long chapterId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetLevelScoreByChapterId?securityKey={securityKey}&studentId={studentId}&chapterId={chapterId}");
        }

        /// <summary>
        /// Rank rows reuse UserLevel, so only the fields the reply contains are set. The rest keep
        /// their defaults: 0, null or DateTime.MinValue.
        /// </summary>
        public async Task<List<UserLevel>> GetClassGalravoRank(string securityKey, long divisionId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetClassGalravoRank?securityKey={securityKey}&divisionId={divisionId}");
        }

        public async Task<List<UserLevel>> GetClassSubjectGalravoRank(string securityKey, long divisionId, long subjectId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetClassSubjectGalravoRank?securityKey={securityKey}&divisionId={divisionId}&subjectId={subjectId}");
        }

        public async Task<List<UserLevel>> GetClassChapterGalravoRank(string securityKey, long divisionId, long chapterId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetClassChapterGalravoRank?securityKey={securityKey}&divisionId={divisionId}&chapterId={chapterId}");
        }

        public async Task<List<UserLevel>> GetSchoolStandardRank(string securityKey, long schoolId, long classId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetSchoolStandardRank?securityKey={securityKey}&schoolId={schoolId}&classId={classId}");
        }

        private async Task<List<UserLevel>> GetDataAsync(string uri)
        {
            List<UserLevel> lstUserLevel = new List<UserLevel>();
            string json = null;

            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    // GetAsync does not throw on an error status such as 404 or 500. The body is
                    // read either way, and a non-JSON error body then fails in Deserialize and is
                    // caught below.
                    var response = await hc.GetAsync(uri);
                    json = await response.Content.ReadAsStringAsync();

                    // Only the exact text "[]" is caught here. A body such as "[ ]" goes on to
                    // Deserialize, which also gives an empty list for it.
                    if (json != "[]")
                    {
                        // With default options, JSON keys are matched to property names
                        // case-sensitively, so a key must read "UserLevelId", not "userLevelId". A
                        // body of "null" gives null here rather than an empty list.
                        return JsonSerializer.Deserialize<List<UserLevel>>(json);
                    }
                    else
                    {
                        return lstUserLevel;
                    }
                }
                catch (Exception ex)
                {
                    // Network errors, timeouts and JSON errors all end here.
                    return lstUserLevel;
                }
            }
        }
    }
}

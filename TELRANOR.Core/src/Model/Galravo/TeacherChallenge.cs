/*
 * Describes a challenge set for students: its number, status, class, subject, board, medium,
 * chapters, participant and question counts, points, and publish flag. The class also holds the
 * calls that list, create, publish and join challenges. The four readers each build a GET URL and
 * share GetDataAsync, which returns an empty list for an "[]" body or any failure, without
 * logging. The three writers serialize a whole TeacherChallenge, send it with POST or PUT, and map
 * the server's true or false body to a bool, logging any exception. Calls share no state, and each
 * one opens and disposes its own HttpClient.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class TeacherChallenge
    {
        public long TeacherChallengeId { get; set; }
        public string SecurityKey { get; set; }
        public Student Student { get; set; }
        public int ChallengeNo { get; set; }
        public DateTime CreateTime { get; set; }
        public Status Status { get; set; }
        public SchoolClass Standard { get; set; }
        public Subject Subject { get; set; }
        public SchoolBoard Board { get; set; }
        public LearningMedium LearningMedium { get; set; }
        public List<SyllabusChapter> lstChapter { get; set; }
        public string ChapterNames { get; set; }
        public int TotalParticipant { get; set; }
        public int TotalQuestions { get; set; }
        public int TotalPoints { get; set; }
        public int QuestionsSolved { get; set; }
        public bool IsPublish { get; set; }

        /// <summary>
        /// Sends only the key and a student id; every other field of this instance is ignored.
        /// </summary>
        public async Task<List<TeacherChallenge>> GetSolvedChallenges(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetSolvedChallenges?securityKey={securityKey}&studentId={studentId}");
        }

        /// <summary>
        /// All five ids travel unencoded in the query string. The route is spelled
        /// GetTeacherChallangesRandom, and the URL must keep that spelling to reach the server's
        /// path.
        /// </summary>
        public async Task<List<TeacherChallenge>> GetTeacherChallangesRandom(string securityKey, long studentId, long standardId, long boardId, long mediumId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetTeacherChallangesRandom?securityKey={securityKey}&studentId={studentId}&standardId={standardId}&boardId={boardId}&mediumId={mediumId}");
        }

        /// <summary>
        /// Sends the full challenge with PUT. This call does not change the local IsPublish value,
        /// whatever the server replies.
        /// </summary>
        public async Task<bool> PublishChallange(TeacherChallenge challenge)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<TeacherChallenge>(challenge);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PutAsync(Setting.apiURI + $"galravo/PublishTeacherChallange", payload);
                    string result = await response.Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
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
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// The id is sent under the query key studentId, even though the route is
        /// GetChallengeByTeacherId.
        /// </summary>
        public async Task<List<TeacherChallenge>> GetChallengeByTeacherId(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetChallengeByTeacherId?securityKey={securityKey}&studentId={studentId}");
        }

        /// <summary>
        /// Same GET-and-parse path as the other model classes. An exact "[]" body returns a new
        /// empty list, and other bodies are matched to property names case-sensitively. A network
        /// error, bad JSON or an empty body lands in the catch, which also returns the empty list
        /// unlogged.
        /// </summary>
        private async Task<List<TeacherChallenge>> GetDataAsync(string uri)
        {
            List<TeacherChallenge> lstTeacherChallenge = new List<TeacherChallenge>();
            string json = null;

            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var response = await hc.GetAsync(uri);
                    json = await response.Content.ReadAsStringAsync();

                    if (json != "[]")
                    {
                        return JsonSerializer.Deserialize<List<TeacherChallenge>>(json);
                    }
                    else
                    {
                        return lstTeacherChallenge;
                    }
                }
                catch (Exception ex)
                {
                    return lstTeacherChallenge;
                }
            }
        }

        /// <summary>
        /// Posts a new challenge, including lstChapter and the nested Standard, Subject, Board and
        /// LearningMedium objects. Reply text other than true or false throws, is logged, and gives
        /// false.
        /// </summary>
        public async Task<bool> Save(TeacherChallenge teacherChallenge)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<TeacherChallenge>(teacherChallenge);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PostAsync(Setting.apiURI + $"galravo/SaveTeacherChallenge", payload);
                    string result = await response.Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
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
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Posts the same serialized shape as Save, differing only in the route,
        /// SaveUserTeacherChallenge.
        /// </summary>
        public async Task<bool> SaveUserTeacherChallenge(TeacherChallenge teacherChallenge)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<TeacherChallenge>(teacherChallenge);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PostAsync(Setting.apiURI + $"galravo/SaveUserTeacherChallenge", payload);
                    string result = await response.Content.ReadAsStringAsync();

                    if (Convert.ToBoolean(result))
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
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
    }
}

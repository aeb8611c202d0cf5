/*
 * Represents one revision test for a student: its number, status, chosen chapters, and question
 * and point totals. The class lists, fetches and creates these tests on the server. Both readers
 * go through GetDataAsync, which yields an empty list on an "[]" body or any failure;
 * GetRevisionTestById then takes the first element of that list. Save posts a test and reads back
 * a number as a long, with 0 standing for failure.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class RevisionTest
    {
        public long RevisionTestId { get; set; }
        public string SecurityKey { get; set; }
        public int RevisionTestNo { get; set; }
        public DateTime CreateTime { get; set; }
        public Student Student { get; set; }
        public Status RevisionTestStatus { get; set; }
        /// <summary>
        /// Serialized under the key lstChapter, so the server's JSON must use that exact name for
        /// the chapter list.
        /// </summary>
        public List<SyllabusChapter> lstChapter { get; set; }
        public int TotalQues { get; set; }
        public int SolvedQues { get; set; }
        public string ChapterNames { get; set; }
        public int TotalPoints { get; set; }
        /// <summary>
        /// Returns the first row only. When the fetch yields no rows, including after a failed
        /// request, indexing throws ArgumentOutOfRangeException to the caller instead of returning
        /// null.
        /// </summary>
        public async Task<RevisionTest> GetRevisionTestById(string securityKey, long revisionTestId)
        {
            List<RevisionTest> lstRevisionTest = new List<RevisionTest>();

            lstRevisionTest = await GetDataAsync(Setting.apiURI + $"galravo/GetRevisionTestById?securityKey={securityKey}&revisionTestId={revisionTestId}");

            return lstRevisionTest[0];
        }

        public async Task<List<RevisionTest>> GetRevisionTestByStudentId(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetRevisionTestByStudentId?securityKey={securityKey}&studentId={studentId}");
        }

        private async Task<List<RevisionTest>> GetDataAsync(string uri)
        {
            List<RevisionTest> lstRevisionTest = new List<RevisionTest>();
            string json = null;

            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var response = await hc.GetAsync(uri);
                    json = await response.Content.ReadAsStringAsync();

                    if (json != "[]")
                    {
                        return JsonSerializer.Deserialize<List<RevisionTest>>(json);
                    }
                    else
                    {
                        return lstRevisionTest;
                    }
                }
                catch (Exception ex)
                {
                    return lstRevisionTest;
                }
            }
        }

        /// <summary>
        /// Parses the reply with Convert.ToInt64, so a body of "57" gives 57. A non-numeric body
        /// such as "false" or an error page throws FormatException, which is logged and turned into
        /// 0. A returned 0 therefore cannot be told apart from a failure.
        /// </summary>
        public async Task<long> Save(RevisionTest revisionTest)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<RevisionTest>(revisionTest);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PostAsync(Setting.apiURI + $"galravo/SaveRevisionTest", payload);
                    string result = await response.Content.ReadAsStringAsync();

                    return Convert.ToInt64(result);
                }
                catch (Exception ex)
                {
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return 0;
                }
            }
        }
    }
}

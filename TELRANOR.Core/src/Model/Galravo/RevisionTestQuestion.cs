/*
 * Records a student's answer to one question of a revision test, meaning the chosen option and
 * whether it was right, and sends it to the server. Save serializes the whole record, including
 * the nested RevisionTest and ChapterQuestion objects, and turns the reply into a bool.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class RevisionTestQuestion
    {
        public long RevisionTestQueId { get; set; }
        public string SecurityKey { get; set; }
        public RevisionTest RevisionTest { get; set; }
        public ChapterQuestion Question { get; set; }
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// Stored as a plain int with no range check here; the client never compares it with the
        /// question's answer.
        /// </summary>
        public int UserAns { get; set; }
        public bool IsCorrect { get; set; }

        /// <summary>
        /// A reply other than true or false, such as an error page, makes Convert.ToBoolean throw.
        /// The catch logs it and returns false, the same result as a plain false reply.
        /// </summary>
        public async Task<bool> Save(RevisionTestQuestion question)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<RevisionTestQuestion>(question);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    // This route starts with "Galravo/" where the other routes use "galravo/".
                    // Whether that matters depends on how the server matches paths.
                    var response = await hc.PostAsync(Setting.apiURI + $"Galravo/SaveAnswerRevisionTestQuestion", payload);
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

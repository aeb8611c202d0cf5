/*
 * Answer model for expert questions, with calls to list answers by student or by question and to
 * save one. Both list calls GET through GetDataAsync, which parses a JSON array and falls back to
 * an empty list on "[]" or any error, without logging. Save posts the answer it is given as JSON
 * and counts a body that reads as true as success, logging and returning false on failure. Each
 * request opens and disposes its own HttpClient.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.VidnyanGanga
{
    public class VGHCExpertQueAns
    {
        public string SecurityKey { get; set; }
        public long AnswerId { get; set; }
        /// <summary>
        /// Nested question object; when an answer is serialized it carries every VGHCExpertQue
        /// property, including any image bytes.
        /// </summary>
        public VGHCExpertQue ExpertQue { get; set; }
        public DateTime CreateTime { get; set; }
        public Student Student { get; set; }
        public string AnswerText { get; set; }
        public string AnswerImage { get; set; }
        /// <summary>
        /// Serialized as base64 text, so an attached image makes the JSON body about a third larger
        /// than the raw bytes; 3 KB of image becomes 4 KB of text.
        /// </summary>
        public byte[] AnswerImageData { get; set; }

        public async Task<List<VGHCExpertQueAns>> GetExpertQueAnsByStudentId(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetExpertQueAnsByStudentId?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        /// <summary>
        /// Sends no security key, unlike the lookup by student id.
        /// </summary>
        public async Task<List<VGHCExpertQueAns>> GetExpertQueAnsByQuestionId(long queId)
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetExpertQueAnsByQuestionId?queId=" + queId);
        }

        private async Task<List<VGHCExpertQueAns>> GetDataAsync(string uri)
        {
            List<VGHCExpertQueAns> lstExpertQueAns = new List<VGHCExpertQueAns>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();

                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<List<VGHCExpertQueAns>>(result);
                    }
                    else
                    {
                        return lstExpertQueAns;
                    }
                }
                catch (Exception e)
                {
                    return lstExpertQueAns;
                }
            }
        }

        /// <summary>
        /// Posts studentAns, not this instance, to VGHC/SaveStudentAnswer. Convert.ToBoolean
        /// accepts true or false in any case, and any other reply throws and is logged before false
        /// is returned.
        /// </summary>
        public async Task<bool> Save(VGHCExpertQueAns studentAns)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(studentAns), Encoding.UTF8, "application/json");

                    var response = await (await client.PostAsync(Setting.apiURI + "VGHC/SaveStudentAnswer", content)).Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(response))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                    return false;
                }
            }
        }
    }
}

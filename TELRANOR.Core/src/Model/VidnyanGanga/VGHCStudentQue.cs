/*
 * Student question model for VGHC, with calls to list questions and to save a question or an
 * expert's answer to it. The three list calls differ only in URL and share GetDataAsync, which
 * parses a JSON array and returns an empty list on "[]" or any failure, without logging. Save
 * posts a new question and UpdateExpertAns puts an answered one. Both send the given object as
 * JSON, read a true/false body, and log errors before returning false. Each request uses its own
 * HttpClient.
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
    public class VGHCStudentQue
    {
        public string SecurityKey { get; set; }
        public long QueId { get; set; }
        public int QueNo { get; set; }
        public string QueText { get; set; }
        public DateTime CreateTime { get; set; }
        public Student Student { get; set; }
        public string AnswerText { get; set; }
        /// <summary>
        /// Typed as Student, so the answering teacher is carried in the same shape as the student
        /// who asked.
        /// </summary>
        public Student AnsGivenByTeacher { get; set; }
        /// <summary>
        /// Not nullable, so a question without an answer still holds a date: DateTime.MinValue
        /// whenever the JSON omits it.
        /// </summary>
        public DateTime AnswerDate { get; set; }
        public string AnswerImage { get; set; }
        public byte[] AnswerImageData { get; set; }
        public VGHCSession Session { get; set; }
        /// <summary>
        /// Both flags are taken from the JSON as sent; nothing in this class derives them from
        /// AnswerText or AnswerImage.
        /// </summary>
        public bool IsAnswerAvailable { get; set; }
        public bool IsImageAvailable { get; set; }

        public async Task<List<VGHCStudentQue>> GetQueByStudentId(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetQueByStudentId?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        public async Task<List<VGHCStudentQue>> GetAllStudentQue()
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetAllStudentQue");
        }

        public async Task<List<VGHCStudentQue>> GetUnansweredStudentQue()
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetUnansweredStudentQue");
        }

        /// <summary>
        /// A "[]" body skips parsing; a JSON null body would come back as a null list rather than
        /// an empty one.
        /// </summary>
        private async Task<List<VGHCStudentQue>> GetDataAsync(string uri)
        {
            List<VGHCStudentQue> lstStudentQue = new List<VGHCStudentQue>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();

                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<List<VGHCStudentQue>>(result);
                    }
                    else
                    {
                        return lstStudentQue;
                    }
                }
                catch (Exception e)
                {
                    return lstStudentQue;
                }
            }
        }

        /// <summary>
        /// Posts the question argument to VGHC/SaveStudentQue; the reply body, not the HTTP status,
        /// decides the result.
        /// </summary>
        public async Task<bool> Save(VGHCStudentQue question)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(question), Encoding.UTF8, "application/json");

                    var response = await (await client.PostAsync(Setting.apiURI + "VGHC/SaveStudentQue", content)).Content.ReadAsStringAsync();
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

        /// <summary>
        /// Uses a PUT to VGHC/UpdateExpertAns with the same JSON body and true/false handling as
        /// Save. The whole question is sent, so AnswerImageData travels as base64 whenever it is
        /// set.
        /// </summary>
        public async Task<bool> UpdateExpertAns(VGHCStudentQue question)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(question), Encoding.UTF8, "application/json");

                    var response = await (await client.PutAsync(Setting.apiURI + "VGHC/UpdateExpertAns", content)).Content.ReadAsStringAsync();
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

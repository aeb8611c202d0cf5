/*
 * Expert question model for VGHC sessions, with a single call that fetches every expert question.
 * GetAllExpertQue sends a GET to VGHC/GetAllExpertQue and hands the body to GetDataAsync, which
 * parses it as a JSON array. A "[]" body, a non-array body and a network error all give an empty
 * list, and nothing is logged.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.VidnyanGanga
{
    public class VGHCExpertQue
    {
        public string SecurityKey { get; set; }
        public long QueId { get; set; }
        public string QueText { get; set; }
        public DateTime CreateTime { get; set; }
        public VGHCSession Session { get; set; }
        public int TotalAnswer { get; set; }
        public string AnsText { get; set; }
        public Student Student { get; set; }
        public string ImageFileName { get; set; }
        /// <summary>
        /// System.Text.Json writes and reads a byte array as a base64 string, so this field arrives
        /// and leaves as base64 text.
        /// </summary>
        public byte[] ImageFileData { get; set; }

        public async Task<List<VGHCExpertQue>> GetAllExpertQue()
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetAllExpertQue");
        }

        private async Task<List<VGHCExpertQue>> GetDataAsync(string uri)
        {
            List<VGHCExpertQue> lstExpertQue = new List<VGHCExpertQue>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();

                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<List<VGHCExpertQue>>(result);
                    }
                    else
                    {
                        return lstExpertQue;
                    }
                }
                catch (Exception e)
                {
                    return lstExpertQue;
                }
            }
        }


    }
}

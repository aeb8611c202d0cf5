/*
 * Activity video link model for a VGHC session, with calls to list links by session or by student
 * and to save one. The two list calls send GETs through GetDataAsync, which parses a JSON array,
 * and Save posts a given object as JSON and reads a true/false body. Each call opens its own
 * HttpClient. List failures return an empty list without logging, while Save logs and returns
 * false.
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
    public class VGHCActivityVideo
    {
        public string SecurityKey { get; set; }
        public long VideoId { get; set; }
        public DateTime CreateTime { get; set; }
        public Student Student { get; set; }
        public string Title { get; set; }
        public string VideoLink { get; set; }
        public VGHCSession Session { get; set; }

        public async Task<List<VGHCActivityVideo>> GetActivityVideoBySessionId(long sessionId)
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetActivityVideoBySessionId?sessionId=" + sessionId);
        }

        public async Task<List<VGHCActivityVideo>> GetActivityVideoByStudentId(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "VGHC/GetActivityVideoByStudentId?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        /// <summary>
        /// An exact "[]" body returns an empty list, and anything else is parsed as an array of
        /// VGHCActivityVideo. A non-array body or a network error also ends in an empty list, and
        /// nothing on this path is logged.
        /// </summary>
        private async Task<List<VGHCActivityVideo>> GetDataAsync(string uri)
        {
            List<VGHCActivityVideo> lstActivityVideo = new List<VGHCActivityVideo>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<List<VGHCActivityVideo>>(result);
                    }
                    else
                    {
                        return lstActivityVideo;
                    }
                }
                catch (Exception e)
                {
                    return lstActivityVideo;
                }
            }
        }

        /// <summary>
        /// Posts the activityVideo argument, not this instance, to VGHC/SaveActivityVideoLink.
        /// Success needs the body to read as true through Convert.ToBoolean; a non-boolean body
        /// throws FormatException, which is logged, and false is returned.
        /// </summary>
        public async Task<bool> Save(VGHCActivityVideo activityVideo)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    JsonSerializer.Serialize(this);
                    var content = new StringContent(JsonSerializer.Serialize(activityVideo), Encoding.UTF8, "application/json");

                    var response = await (await client.PostAsync(Setting.apiURI + "VGHC/SaveActivityVideoLink", content)).Content.ReadAsStringAsync();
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

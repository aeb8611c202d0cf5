/*
 * Models a link between a Student and a SyllabusChapter, but its two calls send plain chapter
 * lists rather than mapping objects. SaveUserChapter and SaveTeacherChapter each serialize the
 * given List<SyllabusChapter> as a JSON array and POST it to their own route. Each maps the
 * server's true or false body to a bool, logging and returning false on any exception. Neither
 * call reads the instance's own fields.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class UserChapterMapping
    {
        public long MappingId { get; set; }
        public Student Student { get; set; }
        public SyllabusChapter Chapter { get; set; }
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Only the list is sent; this instance's MappingId, Student and Chapter are not part of
        /// the request. An empty list goes out as [] and is not rejected on the client.
        /// </summary>
        public async Task<bool> SaveUserChapter(List<SyllabusChapter> lstChapter)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<List<SyllabusChapter>>(lstChapter);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PostAsync(Setting.apiURI + $"galravo/SaveUserChapter", payload);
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
        /// Identical to SaveUserChapter apart from the route. A null list is sent as the JSON text
        /// null rather than being rejected before the request.
        /// </summary>
        public async Task<bool> SaveTeacherChapter(List<SyllabusChapter> lstChapter)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<List<SyllabusChapter>>(lstChapter);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PostAsync(Setting.apiURI + $"galravo/SaveTeacherChapter", payload);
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

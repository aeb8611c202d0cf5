/*
 * Info-page and report model that fetches its data from the web API. Info pages and task info come
 * back as lists through GetDataAsync, while the report and key-indicator calls come back as plain
 * text through GetReportDataAsync. Each call opens its own HttpClient, and failures are logged and
 * turned into an empty list or an empty string.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Task
{
    public class TaskInfo
    {
        public string SecurityKey { get; set; }
        public long TaskInfoId { get; set; }
        public TaskMaster TaskMaster { get; set; }
        public int Sequence { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// The caller gets text, not a model; an empty string means the request or decoding failed,
        /// or the server sent nothing.
        /// </summary>
        public async Task<string> GetReport(string securityKey, string parameter, long id)
        {
            return await GetReportDataAsync(Setting.apiURI + "Report/GetReport?securityKey=" + securityKey + "&parameter=" + parameter + "&id=" + id);
        }

        /// <summary>
        /// Same text path as GetReport, with the student and role ids in the query.
        /// </summary>
        public async Task<string> GetKeyIndictor(string securityKey, long studentId, long roleId)
        {
            return await GetReportDataAsync(Setting.apiURI + "Report/GetKeyIndictor?securityKey=" + securityKey + "&studentId=" + studentId + "&roleId=" + roleId);
        }

        public async Task<List<TaskInfo>> GetInfoPages(string pageKey, long languageId)
        {
            return await GetDataAsync(Setting.apiURI + "common/GetInfoPages?pageKey=" + pageKey + "&languageId=" + languageId);
        }

        public async Task<List<TaskInfo>> GetTaskInfoByTaskTypeId(string securityKey, long taskTypeId, long languageId)
        {
            return await GetDataAsync(Setting.apiURI + "user/GetTaskInfoByTaskTypeId?securityKey=" + securityKey + "&taskTypeId=" + taskTypeId + "&languageId=" + languageId);
        }

        /// <summary>
        /// Only the exact body "[]" shortcuts to an empty list. A spaced array such as "[ ]" still
        /// ends as an empty list through Deserialize, while a non-array body throws and is logged.
        /// </summary>
        private async Task<List<TaskInfo>> GetDataAsync(string uri)
        {
            List<TaskInfo> lstTaskInfo = new List<TaskInfo>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        return JsonSerializer.Deserialize<List<TaskInfo>>(result);
                    }
                    else
                    {
                        return lstTaskInfo;
                    }
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                    return lstTaskInfo;
                }
            }
        }

        /// <summary>
        /// Reads a JSON string response as its text, e.g. "\"abc\"" becomes "abc", with escape
        /// sequences inside turned into their characters. Returns "" on failure.
        /// </summary>
        private async Task<string> GetReportDataAsync(string uri)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    string content = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    // The length check keeps a lone quote, a body of length 1, from counting as
                    // both opening and closing quote. Bodies that are not a quoted JSON string,
                    // such as an object or plain text, pass through unchanged.
                    if (content.Length >= 2 && content[0] == '"' && content[content.Length - 1] == '"')
                    {
                        // Invalid escape sequences inside the quotes make Deserialize throw, and
                        // the catch then returns an empty string.
                        content = JsonSerializer.Deserialize<string>(content);
                    }
                    return content;
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                    return "";
                }
            }
        }
    }
}

/*
 * Student task model that also calls the web API to fetch, generate and update tasks. The
 * list-returning calls build a GET URL from Setting.apiURI plus query values and pass it to
 * GetDataAsync, which turns the body into a list. GenerateAssessmentTask goes through
 * GetTaskCompletionStatus instead, which turns the body into a bool. The two update calls PUT a
 * task serialized as JSON and read a true/false body. Every request opens its own HttpClient, and
 * any exception is passed to ExceptionLog.SaveErrorLog and becomes an empty list or false, so to
 * callers a failure looks the same as an empty or negative reply.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Task
{
    /// <summary>
    /// Property names double as JSON member names: System.Text.Json with default options matches
    /// them case-sensitively when reading lists and writes them unchanged when a task is sent for
    /// update.
    /// </summary>
    public class StudentTask
    {
        public string SecurityKey { get; set; }
        public long StudentTaskId { get; set; }
        public Student Student { get; set; }
        public TaskMaster TaskMaster { get; set; }
        public Language Language { get; set; }
        public DateTime CreateTime { get; set; }
        public Status Status { get; set; }
        public string TaskTitle { get; set; }
        public string IconImage { get; set; }
        public string TaskDescription { get; set; }
        public int GDPoint { get; set; }
        public string Parameter { get; set; }

        #region Get Methods
        public async Task<List<StudentTask>> GenerateTaskOnQuery(string query, long taskTypeId, string parameter)
        {
            return await GetDataAsync(Setting.apiURI + "Common/GenerateTaskOnQuery?query=" + query + "&taskTypeId=" + taskTypeId + "&parameter=" + parameter);
        }

        public async Task<List<StudentTask>> GetStudentTask(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + "user/GetStudentTask?securityKey=" + securityKey + "&studentId=" + studentId);
        }

        /// <summary>
        /// Only the server's true/false reply comes back here; no task list is returned, and a
        /// failure also reads as false.
        /// </summary>
        public async Task<bool> GenerateAssessmentTask()
        {
            return await GetTaskCompletionStatus(Setting.apiURI + "common/GenerateAssessmentTask");
        }
        public async Task<List<StudentTask>> GenerateTaskOnTrigger(long studentId, long languageId, string trigger, long roleId, string parammeter)
        {
            // The query field is spelled parammeter, like the argument, and that exact spelling is
            // the field name the server receives.
            return await GetDataAsync(Setting.apiURI + "common/GenerateTaskOnTrigger?studentId=" + studentId + "&languageId=" + languageId + "&trigger=" + trigger + "&roleId=" + roleId + "&parammeter=" + parammeter);
        }

        /// <summary>
        /// Turns the GET body into a bool with Convert.ToBoolean, which accepts true or false in
        /// any letter case with surrounding spaces; any other body throws FormatException and, like
        /// a network error, ends in a logged false.
        /// </summary>
        private async Task<bool> GetTaskCompletionStatus(string uri)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    return Convert.ToBoolean(await (await client.GetAsync(uri)).Content.ReadAsStringAsync());
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Maps the GET body to a list. A bare "true" body and an exact "[]" body both give a new
        /// empty list, and anything else is parsed as a JSON array of StudentTask. Without the
        /// "true" branch that body would reach Deserialize, throw, and be logged as an error.
        /// </summary>
        private async Task<List<StudentTask>> GetDataAsync(string uri)
        {
            List<StudentTask> lstStudentTask = new List<StudentTask>();
            string result = null;

            using (var client = new HttpClient())
            {
                try
                {
                    result = await (await client.GetAsync(uri)).Content.ReadAsStringAsync();
                    if (result == "true")
                    {
                        return lstStudentTask;
                    }
                    else if (result == "[]")
                    {
                        return lstStudentTask;
                    }
                    else
                    {
                        // A body of null parses to a null list rather than an empty one; any body
                        // that is not a JSON array throws and falls to the catch.
                        return JsonSerializer.Deserialize<List<StudentTask>>(result);
                    }
                }
                catch (Exception e)
                {
                    ExceptionLog.SaveErrorLog((e.InnerException ?? e).ToString());
                    return lstStudentTask;
                }
            }
        }
        #endregion

        #region Save

        /// <summary>
        /// Sends the whole task, SecurityKey included, as a JSON PUT; the reply body must read as
        /// true for success, and a non-boolean body or any exception returns false.
        /// </summary>
        public async Task<bool> UpdateTaskStatusWithoutTaskId(StudentTask task)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(task), Encoding.UTF8, "application/json");

                    var response = await (await client.PutAsync(Setting.apiURI + "user/UpdateTaskStatusWithoutTaskId", content)).Content.ReadAsStringAsync();
                    // Only the body decides the result, not the HTTP status; Convert.ToBoolean is
                    // case-insensitive, so "True" counts as success too.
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
        /// Same request and reply handling as UpdateTaskStatusWithoutTaskId; only the endpoint
        /// differs.
        /// </summary>
        public async Task<bool> UpdateTaskStatus(StudentTask task)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize(task), Encoding.UTF8, "application/json");

                    var response = await (await client.PutAsync(Setting.apiURI + "user/UpdateTaskStatus", content)).Content.ReadAsStringAsync();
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
        #endregion
    }
}

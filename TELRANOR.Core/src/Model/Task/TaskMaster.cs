using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Task
{
    /// <summary>
    /// Each instance doubles as a data record and as the entry point for fetching task definitions;
    /// calling GetTaskMaster does not change the instance's own properties.
    /// </summary>
    public class TaskMaster
    {
        public string SecurityKey { get; set; }
        public long TaskTypeId { get; set; }
        public string TaskType { get; set; }
        public string RoleId { get; set; }
        public string Trigger { get; set; }
        public int Sequence { get; set; }
        public string TaskRelatedTo { get; set; }

        /// <summary>
        /// Task type ids the app sets itself. Revision is the revision-test task type
        /// ("galravo_revision_test"); this repo does not show the server's number for it.
        /// </summary>
        public enum TaskTypeList
        {
            Revision = 1
        }

        public async Task<List<TaskMaster>> GetTaskMaster()
        {
            // Create url
            string url = Setting.apiURI + "common/GetTaskMaster";

            // Fetch data from api
            return await GetDataAsync(url);
        }

        private async Task<List<TaskMaster>> GetDataAsync(string uri)
        {
            try
            {
                List<TaskMaster> lstTaskMaster = new List<TaskMaster>();

                string data = null;

                using (var client = new System.Net.Http.HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(uri);

                    data = await response.Content.ReadAsStringAsync();

                    // A body of exactly "[]" or "true" is treated as no records and yields an
                    // empty list; any other text goes to the deserializer, and malformed text is
                    // caught below.
                    if (data != "[]" && data != "true")
                    {
                        // Deserialize then store object in list of type TaskMaster
                        return JsonSerializer.Deserialize<List<TaskMaster>>(data);
                    }
                    else
                    {
                        return lstTaskMaster;
                    }
                }                
            }
            catch (Exception ex)
            {
                List<TaskMaster> lstTaskMaster = new List<TaskMaster>();

                // The inner exception is logged in preference to the outer one when present, so
                // the outer message is lost in that case.
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return lstTaskMaster;
            }
        }
    }
}

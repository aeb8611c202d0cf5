/*
 * Sends question ratings to the web API and fetches the list of evaluation questions. Each save
 * method first writes its arguments into this instance's properties, with the id wrapped in a new
 * ScienceProject. It then serializes the whole object as JSON, posts it to a ScienceExhibition or
 * VidnyanGanga route, and reads the reply body as a boolean. GetAllEvaluationQuestion goes through
 * GetDataAsync, which turns a JSON array reply into a list. Failures are logged through
 * ExceptionLog and come back as false or an empty list.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.ScienceExhibition
{
    /// <summary>
    /// Serves both as the JSON shape of a question sent to and received from the API and as the
    /// client that sends it.
    /// </summary>
    public class EvaluationQuestion
    {
        public string SecurityKey { get; set; }
        public long QuestionId { get; set; }
        public string QuestionText { get; set; }
        public bool IsPublicRatingQuestion { get; set; }
        public int Rating { get; set; }
        public int Point { get; set; }
        public ScienceProject ScienceProject { get; set; }

        /// <summary>
        /// Rates one question for a project. It overwrites SecurityKey, QuestionId, Rating and
        /// ScienceProject on this instance, so repeated saves on one instance keep only the latest
        /// values. QuestionText, IsPublicRatingQuestion and Point are sent with whatever they
        /// already hold.
        /// </summary>
        public async Task<bool> Save(string securityKey, long projectId, long questionId, int rating)
        {
            SecurityKey = securityKey;
            // A fresh ScienceProject per call means an AllocationId left by an earlier
            // SaveEvaluationRating on the same instance is not sent along; only ProjectId is set.
            this.ScienceProject = new ScienceProject();
            this.ScienceProject.ProjectId = projectId;
            QuestionId = questionId;
            Rating = rating;

            try
            {
                // Create url
                string url = Setting.apiURI + "ScienceExhibition/SaveRating";

                // Serializes every public property, the nested ScienceProject included, under
                // System.Text.Json default naming, so the C# property names are the JSON field
                // names.
                string serializedData = JsonSerializer.Serialize(this);

                using (var client = new System.Net.Http.HttpClient())
                {
                    // Post data to api
                    var response = await client.PostAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    // The body is read whatever the HTTP status. Convert.ToBoolean accepts true or
                    // false in any letter case with surrounding whitespace; any other text throws
                    // FormatException, which the catch turns into false.
                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    return Convert.ToBoolean(data);
                }
            }
            catch (Exception ex)
            {
                // Logs the inner exception's text when there is one, else the exception itself,
                // and reports failure as false instead of rethrowing.
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same steps as Save, posted to the VidnyanGanga SaveRating route.
        /// </summary>
        public async Task<bool> VGSave(string securityKey, long projectId, long questionId, int rating)
        {
            SecurityKey = securityKey;
            this.ScienceProject = new ScienceProject();
            this.ScienceProject.ProjectId = projectId;
            QuestionId = questionId;
            Rating = rating;

            try
            {
                // Create url
                string url = Setting.apiURI + "VidnyanGanga/SaveRating";

                string serializedData = JsonSerializer.Serialize(this);

                using (var client = new System.Net.Http.HttpClient())
                {
                    // Post data to api
                    var response = await client.PostAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    return Convert.ToBoolean(data);
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Rates a question against an allocation instead of a project: only AllocationId is set on
        /// the new ScienceProject, so ProjectId keeps its default.
        /// </summary>
        public async Task<bool> SaveEvaluationRating(string securityKey, long allocationId, long questionId, int rating)
        {
            SecurityKey = securityKey;
            this.ScienceProject = new ScienceProject();
            this.ScienceProject.AllocationId = allocationId;
            QuestionId = questionId;
            Rating = rating;

            try
            {
                // Create url
                string url = Setting.apiURI + "ScienceExhibition/SaveEvaluationRating";

                string serializedData = JsonSerializer.Serialize(this);

                using (var client = new System.Net.Http.HttpClient())
                {
                    // Post data to api
                    var response = await client.PostAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    return Convert.ToBoolean(data);
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// VidnyanGanga counterpart of SaveEvaluationRating, with the same field handling.
        /// </summary>
        public async Task<bool> SaveVGEvaluationRating(string securityKey, long allocationId, long questionId, int rating)
        {
            SecurityKey = securityKey;
            this.ScienceProject = new ScienceProject();
            this.ScienceProject.AllocationId = allocationId;
            QuestionId = questionId;
            Rating = rating;

            try
            {
                // Create url
                string url = Setting.apiURI + "VidnyanGanga/SaveEvaluationRating";

                string serializedData = JsonSerializer.Serialize(this);

                using (var client = new System.Net.Http.HttpClient())
                {
                    // Post data to api
                    var response = await client.PostAsync(url, new StringContent(serializedData, Encoding.UTF8, "application/json"));

                    string data = await response.Content.ReadAsStringAsync();

                    // Return response
                    return Convert.ToBoolean(data);
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return false;
            }
        }

        public async Task<List<EvaluationQuestion>> GetAllEvaluationQuestion(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "ScienceExhibition/GetAllEvaluationQuestion?securityKey=" + securityKey);
        }

        /// <summary>
        /// Returns the deserialized list, or the empty list made here when the body is exactly []
        /// or when any step throws, so callers never see an exception; a body of null deserializes
        /// to null.
        /// </summary>
        private async Task<List<EvaluationQuestion>> GetDataAsync(string uri)
        {
            List<EvaluationQuestion> lstQuestion = new List<EvaluationQuestion>();

            string data = null;
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(uri);

                    data = await response.Content.ReadAsStringAsync();

                    // Only the exact text [] is short-circuited; forms such as [ ] still go
                    // through Deserialize, which also gives an empty list.
                    if (data != "[]")
                    {
                        // Deserialize then store object in list of type EvaluationQuestion
                        return JsonSerializer.Deserialize<List<EvaluationQuestion>>(data);
                    }
                    else
                    {
                        return lstQuestion;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex.InnerException?.ToString() ?? ex.ToString());
                return lstQuestion;
            }
        }
    }
}

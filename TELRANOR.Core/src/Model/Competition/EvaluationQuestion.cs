/*
 * Represents an evaluation question and the rating given to it, and talks to the Competition API
 * in both directions. Save and SaveEvaluationRating overwrite SecurityKey, QuestionId, Rating and
 * ParticipantEntry on this instance, post the whole object as JSON and return the server's boolean
 * reply. GetAllEvaluationQuestion reads the question list through GetDataAsync. Because the save
 * methods change the instance, a question object reused for several saves carries the last values,
 * and any Student already set on it is sent as well.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class EvaluationQuestion
    {
        public string SecurityKey { get; set; }
        public Int64 QuestionId { get; set; }
        public string QuestionText { get; set; }
        public bool IsPublicRatingQuestion { get; set; }
        public int Rating { get; set; }
        public Student Student { get; set; }
        public ParticipantEntry ParticipantEntry { get; set; }

        public async Task<bool> Save(string securityKey, long allocationId, long questionId, int rating)
        {

            this.SecurityKey = securityKey;
            // A new ParticipantEntry replaces any existing one, so only the id set on the next
            // line is filled. Its other properties go out with whatever a freshly constructed
            // ParticipantEntry holds.
            this.ParticipantEntry = new ParticipantEntry();
            this.ParticipantEntry.ProjectId = allocationId;              
            this.QuestionId = questionId;
            this.Rating = rating;

        
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {

                  
                    var strEntry = JsonSerializer.Serialize(this);
                    var httpContent = new StringContent(strEntry, Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "Competition/SaveRating", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean turns a reply of "True" or "false" into the result. Any
                    // other text throws FormatException, which is logged and returns false.
                    return Convert.ToBoolean(responseContent);


                }
            

                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }


        public async Task<bool> SaveEvaluationRating(string securityKey, long allocationId, long questionId, long optionId)
        {

            this.SecurityKey = securityKey;
            this.ParticipantEntry = new ParticipantEntry();
            this.ParticipantEntry.AllocationId = allocationId;
            this.QuestionId = questionId;

            // The option id is stored in the integer Rating field. The cast keeps the value intact
            // only when it lies within int range; for example, option 4 stays 4.
            this.Rating = (int)optionId;


            using (HttpClient httpClient = new HttpClient())
            {
                try
                {


                    var strEntry = JsonSerializer.Serialize(this);
                    var httpContent = new StringContent(strEntry, Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "Competition/SaveEvaluationRating", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    return Convert.ToBoolean(responseContent);


                }


                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Method to get all evaluation question
        /// </summary>
        /// <param name="securityKey"></param>    
        /// <returns></returns>
        public async Task<List<EvaluationQuestion>> GetAllEvaluationQuestion(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetAllEvaluationQuestion?" + "securityKey=" + securityKey);
        }






        private async Task<List<EvaluationQuestion>> GetDataAsync(string uri)
        {
            List<EvaluationQuestion> lstQuestion = new List<EvaluationQuestion>();
            string content = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpResponse = await httpClient.GetAsync(uri);
                    content = await httpResponse.Content.ReadAsStringAsync();
                    // Any other body goes to the deserializer. Fields absent from the JSON, such
                    // as Student or ParticipantEntry, stay null on each returned question.
                    if (content != "[]")
                        return JsonSerializer.Deserialize<List<EvaluationQuestion>>(content);
                    else
                        return lstQuestion;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstQuestion;
                }
            }
        }



    }
}

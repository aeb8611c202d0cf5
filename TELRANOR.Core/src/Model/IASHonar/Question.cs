/*
 * Represents a quiz question, the answer a participant or student gave to it and the scoring
 * fields around it, and wraps the quiz endpoints of the IASCompetition and Scholar API
 * controllers. Read methods build a GET URL from their ids and share GetDataAsync, which returns
 * the deserialized list or an empty one. Write methods serialize their Question argument, not this
 * instance, and send it with PUT for answers and updates or POST for a new challenge question.
 * Each call opens and disposes its own HttpClient, and none reads or changes state on the
 * instance.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.IASHonar
{
    public class Question
    {
        public string SecurityKey { get; set; }
        public Int64 QuestionId { get; set; }
        public string QuestionText { get; set; }
        public string QuestionImage { get; set; }
        /// <summary>
        /// Sent and received as a base64 string by System.Text.Json. IsImageAvailable is a separate
        /// flag and is not derived from this array anywhere in this class.
        /// </summary>
        public byte[] QuestionImageData { get; set; }
        public string Option1Text { get; set; }
        public string Option2Text { get; set; }
        public string Option3Text { get; set; }
        public string Option4Text { get; set; }
        /// <summary>
        /// This class does no scoring. CorrectAns, UserAns, Point, TimeBonus and the time totals
        /// are only carried between the client and the API.
        /// </summary>
        public int CorrectAns { get; set; }
        public int UserAns { get; set; }
        public int Standard { get; set; }
        public int LanguageId { get; set; }
        public int QuestionNo { get; set; }
        public int Point { get; set; }
        public int TimeBonus { get; set; }
        public int TimeTaken { get; set; }
        public Int64 AnswerTranId { get; set; }
        public bool IsImageAvailable { get; set; }
        public Int64 AssignmentId { get; set; }
        public int TotalTimeTaken { get; set; }
        public int TotalSolvedQues { get; set; }

        /// <summary>
        /// Called clients to get random questions for assignment
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="participantId"></param>
        /// <returns></returns>
        public async Task<List<Question>> GetAssignmentQuestion(string securityKey, long participantId, long standard, long languageId, int questionNo, long assignmentId)
        {
            // Each argument becomes one query parameter in a fixed order after the key. For
            // example, participantId 101, standard 8, languageId 2, questionNo 5 and assignmentId
            // 9 give "&participantId=101&standard=8&languageId=2&questionNo=5&assignmentId=9".
            return await GetDataAsync(Setting.apiURI + "IASCompetition/GetAssignmentQuestion?" + "securityKey=" + securityKey + "&participantId=" + participantId + "&standard=" + standard + "&languageId=" + languageId + "&questionNo=" + questionNo + "&assignmentId=" + assignmentId);
        }


        /// <summary>
        ///  Called clients to get random questions for Scholar ship competition
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="studentId"></param>        
        /// <returns></returns>
        public async Task<List<Question>> GetScholarAssignmentQuestion(string securityKey, long studentId,long languageId, long assignmentId)
        {
            // Returns the same question shape as GetAssignmentQuestion, but from the Scholar
            // controller. It is keyed by student rather than participant and sends no standard or
            // question number.
            return await GetDataAsync(Setting.apiURI + "Scholar/GetAssignmentQuestion?" + "securityKey=" + securityKey + "&studentId=" + studentId + "&languageId=" + languageId + "&assignmentId=" + assignmentId);
        }


        /// <summary>
        /// Called clients to get prelim and main questions
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="participantId"></param>
        /// <returns></returns>
        public async Task<List<Question>> GetPrelimMainQuestion(string securityKey, long participantId, long standard, long assignmentId)
        {
            // Sends no language id or question number, unlike GetAssignmentQuestion.
            return await GetDataAsync(Setting.apiURI + "IASCompetition/GetPrelimMainQuestion?" + "securityKey=" + securityKey + "&participantId=" + participantId + "&standard=" + standard + "&assignmentId=" + assignmentId);
        }

        /// <summary>
        /// Called clients to get random questions for challenge round
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="studentId"></param>
        /// <returns></returns>
        public async Task<List<Question>> GetAssignmentChallengeQuestion(string securityKey, long studentId, long assignmentId)
        {
            return await GetDataAsync(Setting.apiURI + "IASCompetition/GetAssignmentChallengeQuestion?" + "securityKey=" + securityKey + "&studentId=" + studentId + "&assignmentId=" + assignmentId);
        }

        /// <summary>
        /// Get Assignment question to preview
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="assignmentId"></param>
        /// <returns></returns>
        public async Task<List<Question>> GetAssignmentChallengeQB(string securityKey, long assignmentId)
        {
            // Takes only the assignment id, so the request is not tied to any student or
            // participant.
            return await GetDataAsync(Setting.apiURI + "IASCompetition/GetAssignmentChallengeQB?" + "securityKey=" + securityKey + "&assignmentId=" + assignmentId);
        }

        /// <summary>
        /// Method to get result of assignment for single student
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="assignmentId"></param>
        /// <returns></returns>
        public async Task<List<Question>> GetChallengeResultByAssignmentId(string securityKey, long assignmentId, long studentId)
        {
            // The student id is sent after the assignment id; both must be set for the request to
            // name one student's result.
            return await GetDataAsync(Setting.apiURI + "IASCompetition/GetChallengeResultByAssignmentId?" + "securityKey=" + securityKey + "&assignmentId=" + assignmentId + "&studentId=" + studentId);
        }


        /// <summary>
        /// Method to get Assignment  result of participant by assignment id
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="assignmentId"></param>
        /// <param name="participantId"></param>
        /// <returns></returns>
        public async Task<List<Question>> GetAssignmentResultByParticipantId(string securityKey, long assignmentId, long participantId)

        {
            return await GetDataAsync(Setting.apiURI + "IASCompetition/GetAssignmentResultByParticipantId?" + "securityKey=" + securityKey + "&assignmentId=" + assignmentId + "&participantId=" + participantId);
        }


        /// <summary>
        /// Method to get Assignment  result of student by assignment id
        /// </summary>
        /// <param name="securityKey"></param>
        /// <param name="assignmentId"></param>
        /// <param name="studentId"></param>
        /// <returns></returns>
        public async Task<List<Question>> GetScholarAssignmentResultByStudentId(string securityKey, long assignmentId, long studentId)

        {
            // The Scholar action is named GetAssignmentResultByParticipantId, but the id travels
            // in a studentId parameter.
            return await GetDataAsync(Setting.apiURI + "Scholar/GetAssignmentResultByParticipantId?" + "securityKey=" + securityKey + "&assignmentId=" + assignmentId + "&studentId=" + studentId);
        }


        /// <summary>
        /// Method to update participant answered 
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        public async Task<bool> UpdateParticipantAnswer(Question question)
        {
            // The argument is serialized, not this instance, so every value the request should
            // carry, such as AnswerTranId, UserAns and TimeTaken, must already be set on that
            // object.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {

                    var strAnswer = JsonSerializer.Serialize(question);
                    var httpContent = new StringContent(strAnswer, Encoding.UTF8, "application/json");
                    // The result is decided by the response body, not the status code. An error
                    // page with a non-boolean body throws in Convert.ToBoolean and ends in the
                    // catch.
                    var response = await httpClient.PutAsync(Setting.apiURI + "IASCompetition/UpdateParticipantAnswer", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts "true" or "false" in any letter case. For example,
                    // a reply of "True" gives true, and "OK" throws FormatException, which is
                    // logged and gives false.
                    if (Convert.ToBoolean(responseContent))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }


        /// <summary>
        /// Method to update student answered 
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        public async Task<bool> UpdateScholarAnswer(Question question)
        {
            // Works like UpdateParticipantAnswer except that the PUT goes to the Scholar
            // controller.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {

                    var strAnswer = JsonSerializer.Serialize(question);
                    var httpContent = new StringContent(strAnswer, Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(Setting.apiURI + "Scholar/UpdateParticipantAnswer", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseContent))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }


        /// <summary>
        /// Method to update participant answered for challange question
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        public async Task<bool> UpdateChallengeAnswer(Question question)
        {
            // Works like UpdateParticipantAnswer but targets the challenge answer action of the
            // IASCompetition controller.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {

                    var strAnswer = JsonSerializer.Serialize(question);
                    var httpContent = new StringContent(strAnswer, Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(Setting.apiURI + "IASCompetition/UpdateChallengeAnswer", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseContent))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }


        /// <summary>
        /// Unlike the write methods, this catch logs nothing. A network error, a non-JSON error
        /// page or a malformed array all come back as the same empty list as a genuine "[]".
        /// </summary>
        private async Task<List<Question>> GetDataAsync(string uri)
        {
            List<Question> lstQuestion = new List<Question>();
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpResponse = await httpClient.GetAsync(uri);
                    var content = await httpResponse.Content.ReadAsStringAsync();
                    // Property names are matched case-sensitively under default JsonSerializer
                    // options. A reply using names such as "questionId" would leave QuestionId at
                    // 0 on every returned item.
                    if (content != "[]")
                        return JsonSerializer.Deserialize<List<Question>>(content);
                    else
                        return lstQuestion;
                }
                catch (Exception)
                {
                    return lstQuestion;
                }
            }
        }





        /// <summary>
        /// Method to save challenge question
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        public async Task<bool> SaveChallengeQuestion(Question question)
        {
            // POST creates the question. The whole object, including options, CorrectAns and any
            // answer fields it holds, is sent as the body.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {

                    var strAnswer = JsonSerializer.Serialize(question);
                    var httpContent = new StringContent(strAnswer, Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "IASCompetition/SaveAssignmentChallangeQuestion", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseContent))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }



        /// <summary>
        /// Method to update question for challange round
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        public async Task<bool> UpdateChallengeQuestion(Question question)
        {
            // Sends the full serialized object with PUT to the update action, so fields left at
            // their defaults on the argument are sent as defaults too.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {

                    var strAnswer = JsonSerializer.Serialize(question);
                    var httpContent = new StringContent(strAnswer, Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(Setting.apiURI + "IASCompetition/UpdateChallangeQuestion", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseContent))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }





    }

}

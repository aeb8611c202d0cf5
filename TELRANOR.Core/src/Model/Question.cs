/*
 * Models a question with its options, category, language and exam time, and loads a question from
 * the web API. GetQuestionById builds the Content/GetQuestionById URL and hands it to
 * GetDataAsync, which returns the JSON array as a list. QuestionCategory and QuestionOption are
 * the nested shapes that ride inside each Question when it is deserialized.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;

namespace TELRANOR.Core.Model
{
    public class Question
    {
        public string SecurityKey { get; set; }
        public long QuestinoId { get; set; }        
        public long ExamPaperTranId { get; set; }         
        public string QuestionText { get; set; }       
        public Language Language { get; set; }        
        public long memberId { get; set; }       
        public DateTime CreateDate { get; set; }        
        public string Keyword { get; set; }     
        public DateTime ReviewDate { get; set; }   
        public bool IsPublish { get; set; }      
        public DateTime ModifyDate { get; set; }       
        public string ContentStatus { get; set; }        
        public long dthSubjectId { get; set; }      
        public long userAnswerOptionId { get; set; }      
        /// <summary>
        /// Filled from a nested JSON array; it stays null if the body leaves it out.
        /// </summary>
        public List<QuestionOption> Options { get; set; }
        public QuestionCategory QuestionCategory { get; set; }
        public int examTime { get; set; }

        /// <summary>
        /// The result is a list, so callers must take its first element and handle an empty list,
        /// which comes back when the body is [] or the call fails.
        /// </summary>
        public async Task<List<Question>> GetQuestionById(string securityKey, long questionId)
        {
            return await GetDataAsync(Setting.apiURI + "Content/GetQuestionById" + "?securityKey=" + securityKey + "&questionId=" + questionId );
        }
        /// <summary>
        /// Its catch neither logs nor rethrows, so network errors and malformed JSON both show up
        /// only as an empty list.
        /// </summary>
        private async Task<List<Question>> GetDataAsync(string uri)
        {
            List<Question> lstQuestion = new List<Question>();
            string res = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    res = await response.Content.ReadAsStringAsync();
                    if (res != "[]")
                    {
                        return JsonSerializer.Deserialize<List<Question>>(res); ;
                    }
                    return lstQuestion;
                }
                catch (Exception)
                {
                    return lstQuestion;
                }
            }
        }

    }
    public class QuestionCategory
    {
        public long QuestinoCategoryId { get; set; }               
        public string Category { get; set; }    
    }
    public class QuestionOption
    {
        public string SecurityKey { get; set; }
        public long OptionId { get; set; }        
        public long QuestinoId { get; set; }
        public string OptionText { get; set; }        
        /// <summary>
        /// A per-option flag; nothing in these types limits how many entries in Options may have it
        /// set.
        /// </summary>
        public bool isAnswer { get; set; }       
        public string Keyword { get; set; }        
        public DateTime ModifyDate { get; set; }        
        public string ContentStatus { get; set; }       
    }
}

/*
 * Wraps the SyllabusChapter and ChapterQuestion web API endpoints in blocking methods: each public
 * method builds a URL from Setting.apiURI and its arguments, runs a private async helper on the
 * thread pool and waits for it. Read helpers replace one of three list fields, and the public
 * method then returns that field, so results live on the repository instance and are overwritten
 * by the next call of the same kind. Write helpers send the object as JSON, read back a true or
 * false body and store it in the shared success field, which the save or update method returns.
 * Failures inside the helpers are caught and logged through ExceptionLog.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Repository
{
    public class SyllabusChapterRepository
    {
        /// <summary>
        /// Result of the last chapter read; GetSyllabusChapterDataAsync replaces it on each call.
        /// </summary>
        List<SyllabusChapter> lstsyllabusChapter = new List<SyllabusChapter>();
        /// <summary>
        /// Shared by GetChapterQuestionByRound, GetChapterQuestionById and GetQuestionsByChapterId,
        /// so each of them overwrites what the others returned; a caller that kept an earlier
        /// returned list still holds the old object, because a new list is assigned rather than the
        /// old one cleared.
        /// </summary>
        List<ChapterQuestion> lstchapterQuestions = new List<ChapterQuestion>();
        /// <summary>
        /// Result of the last content read; GetChapterContentDataAsync replaces it on each call.
        /// </summary>
        List<ChapterContent> lstChapterContent = new List<ChapterContent>();
        Feedback feedback = new Feedback();
        /// <summary>
        /// Starts true and is assigned once the body has been read and parsed. After an
        /// exception it is set to false.
        /// </summary>
        bool success = true;
        /// <summary>
        /// Set true by a read helper when the reply body is exactly [].
        /// </summary>
        bool NoRecordFound;
        Setting setting = new Setting();

        public List<ChapterQuestion> GetChapterQuestionByRound(string securityKey, long admissionId, long chapterId)
        {
            // The round parameter is always sent as 0, so for chapterId 5 the query ends in
            // &chapterId=5&round=0. Task.Run lets the helper's awaits continue on the thread pool
            // rather than on the caller's context, which Wait is blocking.
            Task.Run(() => GetChapterQuestionByIdDataAsync(Setting.apiURI + "SyllabusChapter/GetChapterQuestionByRound?securityKey=" + securityKey + "&admissionId=" + admissionId + "&chapterId=" + chapterId + "&round=" + 0)).Wait();
            return lstchapterQuestions;
        }

        public List<ChapterContent> GetContentByChaptorId(string securityKey, long chaptorId)
        {
            // Example: chaptorId 12 gives
            // SyllabusChapter/GetContentByChaptorId?securityKey=k&chaptorId=12 after
            // Setting.apiURI.
            Task.Run(() => GetChapterContentDataAsync(Setting.apiURI + "SyllabusChapter/GetContentByChaptorId?securityKey=" + securityKey + "&chaptorId=" + chaptorId)).Wait();
            return lstChapterContent;
        }

        public List<SyllabusChapter> GetSyllabusChapterBySubjectId(string securityKey, long subjectId, long boardId, long mediumId, long classId)
        {
            // The four ids are appended in the order subjectId, boardId, mediumId, classId, each
            // formatted as a plain integer.
            Task.Run(() => GetSyllabusChapterDataAsync(Setting.apiURI + "SyllabusChapter/GetSyllabusChapterBySubjectId?securityKey=" + securityKey + "&subjectId=" + subjectId + "&boardId=" + boardId +
             "&mediumId=" + mediumId + "&classId=" + classId)).Wait();
            return lstsyllabusChapter;
        }

        public ChapterQuestion GetChapterQuestionById(string securityKey, long questionId)
        {
            // Reuses the same helper as GetChapterQuestionByRound, so the reply is read as a JSON
            // array and only its first element is returned.
            Task.Run(() => GetChapterQuestionByIdDataAsync(Setting.apiURI + "SyllabusChapter/GetChapterQuestionById?securityKey=" + securityKey + "&questionId=" + questionId)).Wait();
            // The list is empty after a [] body or a caught failure, and both cases return null.
            if (lstchapterQuestions.Count > 0)
            {
                return lstchapterQuestions[0];
            }
            else
            {
                return null;
            }
        }

        private async Task GetChapterQuestionByIdDataAsync(string uri)
        {
            // Replacing the list first means a [] reply or an exception leaves an empty list, not
            // the previous call's questions.
            lstchapterQuestions = new List<ChapterQuestion>();
            string strResponse = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    // Only the exact text [] counts as no records; a body such as [ ] is handed to
                    // Deserialize, which also yields an empty list.
                    if (strResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }

                    // With default options, JSON property names must match ChapterQuestion's
                    // property names in case as well as spelling; names that do not match are
                    // skipped and leave default values.
                    lstchapterQuestions = JsonSerializer.Deserialize<List<ChapterQuestion>>(strResponse);
                }
                catch (Exception ex)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself;
                    // the list keeps the empty value set at the start.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        public List<ChapterQuestion> GetQuestionsByChapterId(string securityKey, long chapterId)
        {
            // Calls a different endpoint, ChapterQuestion/GetQuestionsByChapterId, but its helper
            // writes into the same lstchapterQuestions field.
            Task.Run(() => GetChapterQuestionDataAsync(Setting.apiURI + "ChapterQuestion/GetQuestionsByChapterId?securityKey=" + securityKey + "&chapterId=" + chapterId)).Wait();
            return lstchapterQuestions;
        }

        private async Task GetChapterQuestionDataAsync(string uri)
        {
            // Same flow as GetChapterQuestionByIdDataAsync: reset the list, treat [] as no
            // records, otherwise parse the array.
            lstchapterQuestions = new List<ChapterQuestion>();
            string strResponse = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    if (strResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }

                    lstchapterQuestions = JsonSerializer.Deserialize<List<ChapterQuestion>>(strResponse);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        public bool UpdateChapterQuestion(ChapterQuestion chapterQuestion)
        {
            // Returns whatever the helper left in success; each write helper assigns success on
            // every path, so the value reflects this update.
            Task.Run(() => PutChapterQuestionDataAsync(Setting.apiURI + "ChapterQuestion/UpdateChapterQuestion", chapterQuestion)).Wait();
            return success;
        }

        public bool SaveChapterQuestionAnswer(ChapterQuestionAnswer chapterQuestionAnswer)
        {
            // Sends the answer by POST to SaveChapterQuestionAnswer; the flag returned is the
            // server's true or false, or false after any failure.
            Task.Run(() => PostChapterQuestionAnswerDataAsync(Setting.apiURI + "ChapterQuestion/SaveChapterQuestionAnswer", chapterQuestionAnswer)).Wait();
            return success;
        }

        public bool SaveChapterQuestion(ChapterQuestion chapterQuestion)
        {
            // Works like UpdateChapterQuestion, but the question is sent by POST to
            // SaveChapterQuestion.
            Task.Run(() => PostChapterQuestionDataAsync(Setting.apiURI + "ChapterQuestion/SaveChapterQuestion", chapterQuestion)).Wait();
            return success;
        }

        /// <summary>
        /// The reply body must be text that Convert.ToBoolean accepts, such as "true" or "False".
        /// Anything else throws, is logged, and sets success to false.
        /// </summary>
        private async Task PutChapterQuestionDataAsync(string uri, ChapterQuestion chapterQuestion)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // Empty options behave as the defaults: property names are written as
                    // declared, not camel-cased.
                    var serializerOptions = new JsonSerializerOptions
                    {
                    };
                    // The body is sent as UTF-8 JSON labelled application/json.
                    var requestContent = new StringContent(JsonSerializer.Serialize(chapterQuestion, serializerOptions), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PutAsync(uri, requestContent);
                    string strResponse = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(strResponse))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Differs from PutChapterQuestionDataAsync only in using POST; the reply must again be
        /// Boolean text.
        /// </summary>
        private async Task PostChapterQuestionDataAsync(string uri, ChapterQuestion chapterQuestion)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var serializerOptions = new JsonSerializerOptions
                    {
                    };
                    var requestContent = new StringContent(JsonSerializer.Serialize(chapterQuestion, serializerOptions), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(uri, requestContent);
                    string strResponse = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(strResponse))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Serializes a ChapterQuestionAnswer rather than a ChapterQuestion; the POST and the
        /// handling of the Boolean reply are otherwise the same.
        /// </summary>
        private async Task PostChapterQuestionAnswerDataAsync(string uri, ChapterQuestionAnswer chapterQuestionAnswer)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var serializerOptions = new JsonSerializerOptions
                    {
                    };

                    var requestContent = new StringContent(JsonSerializer.Serialize(chapterQuestionAnswer, serializerOptions), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(uri, requestContent);
                    string strResponse = await response.Content.ReadAsStringAsync();
                    // An empty body, as from a reply with no content, throws FormatException and
                    // so counts as a failure.
                    if (Convert.ToBoolean(strResponse))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task GetChapterContentDataAsync(string uri)
        {
            // Reset first, so a [] body or a failure returns an empty content list.
            lstChapterContent = new List<ChapterContent>();
            string strResponse = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    if (strResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // Parses the array into ChapterContent objects using default, case-sensitive
                    // name matching.
                    lstChapterContent = JsonSerializer.Deserialize<List<ChapterContent>>(strResponse);
                }
                catch (Exception ex)
                {
                    // Errors are only logged; GetContentByChaptorId then returns the empty list.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task GetSyllabusChapterDataAsync(string uri)
        {
            // Same pattern for chapters: reset the list, treat [] as no records, otherwise parse
            // into SyllabusChapter objects.
            lstsyllabusChapter = new List<SyllabusChapter>();
            string strResponse = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(uri);
                    strResponse = await response.Content.ReadAsStringAsync();
                    if (strResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstsyllabusChapter = JsonSerializer.Deserialize<List<SyllabusChapter>>(strResponse);
                }
                catch (Exception ex)
                {
                    // On failure the caller receives an empty chapter list, the same as when no
                    // chapters exist.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        public bool SaveSyllabusChapter(SyllabusChapter syllabusChapter)
        {
            // Posts the chapter to SyllabusChapter/SaveSyllabusChapter and returns success as the
            // helper set it.
            Task.Run(() => PostSyllabusChapterDataAsync(Setting.apiURI + "SyllabusChapter/SaveSyllabusChapter", syllabusChapter)).Wait();
            return success;
        }

        private async Task PostSyllabusChapterDataAsync(string uri, SyllabusChapter syllabusChapter)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var serializerOptions = new JsonSerializerOptions
                    {
                    };
                    // The chapter is sent as UTF-8 JSON; the reply must be Boolean text, and
                    // anything else sets success to false through the catch.
                    var requestContent = new StringContent(JsonSerializer.Serialize(syllabusChapter, serializerOptions), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(uri, requestContent);
                    string strResponse = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(strResponse))
                    {
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure reports false, whether it comes from the network, from
                    // serialization or from an unparseable reply.
                    success = false;
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

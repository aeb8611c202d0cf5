/*
 * Wraps a remote showcase web service for posts, comments and likes behind synchronous calls. Each
 * public method starts a private async worker with Task.Run, blocks on Wait, and then returns an
 * instance field that the worker filled: lstPost or lstComment for reads, success for saves.
 * Because results are handed over through these fields, each call overwrites the previous call's
 * result on the same instance. Workers catch and log exceptions raised inside their try blocks, so
 * such failures reach callers as an empty list or false rather than as a thrown exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Model;
using System.Net.Http;
using System.Text;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Repository
{
    public class ShowcaseRepository
    {
        /// <summary>
        /// Filled by GetDataAsync and returned by GetPostsByCandidate; replaced with a fresh list
        /// at the start of each fetch, so an empty or failed fetch yields an empty list rather than
        /// the previous result.
        /// </summary>
        List<Post> lstPost = new List<Post>();
        /// <summary>
        /// Handled the same way as lstPost, by GetPostCommentDataAsync for GetCommentsByPostId.
        /// </summary>
        List<PostComment> lstComment = new List<PostComment>();
        /// <summary>
        /// Starts true; each save first sets it to false and then overwrites it with the service's
        /// answer, if one arrives, before the public save method returns it.
        /// </summary>
        bool success = true;
        /// <summary>
        /// Set to true when either fetch returns exactly the text [], and not set back to false by
        /// any shown code.
        /// </summary>
        bool NoRecordFound;
        Setting setting = new Setting();

        public List<Post> GetPostsByCandidate(string securityKey)
        {
            // securityKey is appended to the query string exactly as given.
            Task.Run(() => GetDataAsync(Setting.apiURI + "Showcase/GetPostsByCandidate?securityKey=" + securityKey)).Wait();
            return lstPost;
        }
        public List<PostComment> GetCommentsByPostId(string securityKey, long postId)
        {
            // postId is formatted with ToString, so 42 yields a query ending in &postId=42.
            Task.Run(() => GetPostCommentDataAsync(Setting.apiURI + "Showcase/GetCommentsByPostId?securityKey=" + securityKey + "&postId=" + postId.ToString())).Wait();
            return lstComment;
        }

        public bool SavePost(Post post)
        {
            Task.Run(() => PostShowcasePostDataAsync(Setting.apiURI + "Showcase/SavePost", post)).Wait();
            return success;
        }
        public bool SavePostLike(PostLike postLike)
        {
            Task.Run(() => PostSavePostLike(Setting.apiURI + "Showcase/SavePostLike", postLike)).Wait();
            return success;
        }
        public bool SavePostComment(PostComment postComment)
        {
            Task.Run(() => PostComment(Setting.apiURI + "Showcase/SavePostComment", postComment)).Wait();
            return success;
        }
      
        /// <summary>
        /// The body is read whatever the HTTP status code is.
        /// </summary>
        private async Task GetDataAsync(string uri)
        {
            lstPost = new List<Post>();
            var apiResponse = string.Empty;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    // The literal body [] returns early, before deserializing, leaving lstPost as
                    // the empty list assigned above.
                    if (apiResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    // A body that is not valid JSON for a list of posts makes Deserialize throw;
                    // the catch below logs it and lstPost stays the empty list.
                    lstPost = JsonSerializer.Deserialize<List<Post>>(apiResponse);
                }
                catch (Exception ex)
                {
                    // Logs the inner exception when there is one, otherwise the exception itself.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        private async Task GetPostCommentDataAsync(string uri)
        {
            // Reset first for the same reason as in GetDataAsync.
            lstComment = new List<PostComment>();
            var apiResponse = string.Empty;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    if (apiResponse == "[]")
                    {
                        NoRecordFound = true;
                        return;
                    }
                    lstComment = JsonSerializer.Deserialize<List<PostComment>>(apiResponse);
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        private async Task PostShowcasePostDataAsync(string uri, Post post)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // Cleared inside try so that an exception while serializing, sending or
                    // parsing leaves false as the result.
                    success = false;
                    var httpContent = new StringContent(JsonSerializer.Serialize(post), Encoding.UTF8, "application/json");
                    var result = await httpClient.PostAsync(uri, httpContent);
                    // The body must be the text true or false, in any letter case and with
                    // surrounding whitespace allowed; anything else, such as an empty body, makes
                    // Convert.ToBoolean throw FormatException, which is logged with success left
                    // false. The HTTP status code is not checked.
                    if (Convert.ToBoolean(await result.Content.ReadAsStringAsync()))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }

        /// <summary>
        /// Same flow as PostShowcasePostDataAsync, sending a serialized PostLike instead of a Post.
        /// </summary>
        private async Task PostSavePostLike(string uri, PostLike postLike)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    success = false;
                    var httpContent = new StringContent(JsonSerializer.Serialize(postLike), Encoding.UTF8, "application/json");
                    var result = await httpClient.PostAsync(uri, httpContent);
                    if (Convert.ToBoolean(await result.Content.ReadAsStringAsync()))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
        /// <summary>
        /// Same flow as PostShowcasePostDataAsync, sending a serialized PostComment; its result is
        /// returned by SavePostComment.
        /// </summary>
        private async Task PostComment(string uri, PostComment postComment)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    success = false;
                    var httpContent = new StringContent(JsonSerializer.Serialize(postComment), Encoding.UTF8, "application/json");
                    var result = await httpClient.PostAsync(uri, httpContent);
                    if (Convert.ToBoolean(await result.Content.ReadAsStringAsync()))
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
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                }
            }
        }
    }
}

/*
 * Represents a chat room post and moves posts between the client and a web API. Save copies its
 * arguments onto the instance and posts the whole object as JSON, while GetChatRoomPost fetches a
 * JSON list of posts through the private GetDataAsync. Both paths append an endpoint path to
 * Setting.apiURI and open and dispose a new HttpClient per call. Any exception becomes a logged
 * error plus a neutral result, false or an empty list, instead of reaching the caller.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class ChatRoomPost
    {
        /// <summary>
        /// Set to true by GetDataAsync when the reply is exactly "[]". As a private field it is
        /// skipped by JsonSerializer, which writes public properties by default.
        /// </summary>
        private bool NoRecordFound;
        public string SecurityKey { get; set; }
        public Int64 PostId { get; set; }
        public string PostText { get; set; }
        public Member Member { get; set; }
        public string ImageName { get; set; }
        public byte[] ImageData { get; set; }
        public DateTime CreateDate { get; set; }


        public bool IsImageAvailable { get; set; }

    

        #region Methods

        /// <summary>
        /// The request body is the serialized instance. PostId, Member, CreateDate and
        /// IsImageAvailable therefore go out with whatever values the object already holds, and
        /// ImageData is written as a base64 string.
        /// </summary>
        public async Task<bool> Save(string securityKey, string postText, string imageName, byte[] imageData)
        {

            this.SecurityKey = securityKey;
            this.PostText = postText;
            this.ImageName = imageName;
            this.ImageData = imageData;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                 
                    var strChatRoomPost = JsonSerializer.Serialize(this);
                    var httpContent = new StringContent(strChatRoomPost, Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "Competition/SaveChatRoomPost", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts "true" or "false" in any letter case. Any other
                    // body, such as an error page, throws FormatException, which the catch logs
                    // and reports as false.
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


        #region Public Methods


        public async Task<List<ChatRoomPost>> GetChatRoomPost (string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetChatRoomPost?" + "securityKey=" + securityKey);
        }


        #endregion





        #endregion


        private async Task<List<ChatRoomPost>> GetDataAsync(string uri)
        {
            List<ChatRoomPost> lstPost = new List<ChatRoomPost>();
            string content = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var httpResponse = await httpClient.GetAsync(uri);
                    content = await httpResponse.Content.ReadAsStringAsync();
                    // This is an exact text match: a body such as "[ ]" skips this branch but
                    // still deserializes to an empty list.
                    if (content == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                        lstPost = JsonSerializer.Deserialize<List<ChatRoomPost>>(content);
                    return lstPost;
                }
             
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstPost;
                }
            }
        }
    }
}

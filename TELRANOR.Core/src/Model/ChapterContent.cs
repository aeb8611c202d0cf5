/*
 * Holds a syllabus chapter's content: it uploads an item with its file bytes and cover image,
 * updates an item, and lists a chapter's items. Save and Update assign every argument to this
 * instance and send it as JSON. System.Text.Json writes byte[] properties as Base64 strings, which
 * makes them about a third larger: a 300 KB file becomes about 400 KB of text. Reads go through
 * GetDataAsync, which returns an empty list on any error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.Json;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class ChapterContent
    {
        public string SecurityKey { get; set; }
        public long ContentId { get; set; }
        public SyllabusChapter Chapter { get; set; }
        public string ContentTitleName { get; set; }
        public string ContentLink { get; set; }
        public string CoverImage { get; set; }
        public byte[] CoverImageData { get; set; }
        public ContentType ContentType { get; set; }
        public decimal FileSize { get; set; }
        public byte[] FileData { get; set; }
        public DateTime CreateTime { get; set; }
        public Student Student { get; set; }

        public async Task<List<ChapterContent>> GetContentByChaptorId(string securityKey, long chaptorId)
        {
            // The query parameter is named chaptorId, matching the spelling in the method name.
            string uri = Setting.apiURI + "SyllabusChapter/GetContentByChaptorId?securityKey=" + securityKey + "&chaptorId=" + chaptorId;
            return await GetDataAsync(uri);
        }

        /// <summary>
        /// A body of exactly "[]" returns the empty list without parsing, and any other body is
        /// deserialized. An exception here is caught and returns the empty list without being
        /// passed to ExceptionLog.
        /// </summary>
        private async Task<List<ChapterContent>> GetDataAsync(string uri)
        {
            List<ChapterContent> lstChapterContent = new List<ChapterContent>();
            string content = null;

            using (HttpClient client = new HttpClient())
            {
                try
                {

                    HttpResponseMessage response = await client.GetAsync(uri);
                    content = await response.Content.ReadAsStringAsync();
                    if (content != "[]")
                    {
                        return JsonSerializer.Deserialize<List<ChapterContent>>(content);
                    }
                    else
                        return lstChapterContent;
                }
                catch (Exception ex)
                {
                    return lstChapterContent;
                }

            }
        }

        /// <summary>
        /// admissionId is stored as Student.StudentId. Chapter, ContentType and Student are new
        /// objects that hold only their ids. ContentId is not assigned, so a fresh instance sends
        /// 0.
        /// </summary>
        public async Task<bool> Save(string securityKey, long chapterId, string contentTitleName, string contentLink, string coverImage, long contentTypeId, decimal fileSize, byte[] contentFileData, byte[] coverImageData, long admissionId)
        {
            SecurityKey = securityKey;
            Chapter = new SyllabusChapter();
            Chapter.ChapterId = chapterId;
            ContentTitleName = contentTitleName;
            ContentLink = contentLink;
            CoverImage = coverImage;
            CoverImageData = coverImageData;
            ContentType = new ContentType();
            ContentType.ContentTypeId = contentTypeId;
            FileSize = fileSize;
            FileData = contentFileData;
            Student = new Student();
            Student.StudentId = admissionId;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize<ChapterContent>(this), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(Setting.apiURI + "SyllabusChapter/SaveChapterContent", content);
                    string result = await response.Content.ReadAsStringAsync();
                    // A body other than "true" or "false" throws FormatException in
                    // Convert.ToBoolean, and the catch logs it and returns false.
                    if (Convert.ToBoolean(result))
                    {
                        return true;
                    }
                    else return false;
                }
                catch (Exception ex)
                {

                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Sets the same fields as Save plus ContentId, which selects the record, and sends with
        /// PUT. Each nested object is rebuilt, so any other values held by the previous Chapter,
        /// ContentType or Student objects are not sent.
        /// </summary>
        public async Task<bool> Update(string securityKey, long contentId, long chapterId, string contentTitleName, string contentLink, string coverImage, long contentTypeId, decimal fileSize, byte[] contentFileData, byte[] coverImageData, long admissionId)
        {
            ContentId = contentId;
            SecurityKey = securityKey;
            Chapter = new SyllabusChapter();
            Chapter.ChapterId = chapterId;
            ContentTitleName = contentTitleName;
            ContentLink = contentLink;
            CoverImage = coverImage;
            CoverImageData = coverImageData;
            ContentType = new ContentType();
            ContentType.ContentTypeId = contentTypeId;
            FileSize = fileSize;
            FileData = contentFileData;
            Student = new Student();
            Student.StudentId = admissionId;

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var content = new StringContent(JsonSerializer.Serialize<ChapterContent>(this), Encoding.UTF8, "application/json");
                    var response = await client.PutAsync(Setting.apiURI + "SyllabusChapter/UpdateChapterContent", content);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                    {
                        return true;
                    }
                    else return false;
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

/*
 * Uploads a file's bytes to a competition endpoint as multipart form data and reports the outcome
 * as text. The form carries a fixed key field plus the file part, whose field name is fileType;
 * fileType and competitionName together pick the endpoint. The result is the name of the response
 * status code, such as OK, or "error" on any failure.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class Video
    {
        public string Key { get; set; }

        public string FileName { get; set; }
        public byte[] FileData { get; set; }

        /// <summary>
        /// Reads only the video argument, not this instance. Video and image share one endpoint per
        /// competition name, while pdf ignores the competition name.
        /// </summary>
        public async Task<string> UploadFile(Video video, string fileType, string competitionName)
        {


            try
            {
                HttpResponseMessage result = new HttpResponseMessage();

                HttpClient httpClient = new HttpClient();
                // Fifteen minutes gives large uploads time to finish; the HttpClient default is
                // 100 seconds.
                httpClient.Timeout = TimeSpan.FromMinutes(15);

                MultipartFormDataContent formData = new MultipartFormDataContent();
                formData.Add(new StringContent("YOUR_UPLOAD_KEY"), "key");

                // The part is named after fileType and carries the file name, so the server sees,
                // for example, a "video" field holding the uploaded file. A null FileData throws
                // here and the method returns "error".
                formData.Add(new ByteArrayContent(video.FileData, 0, video.FileData.Length),
                        fileType, video.FileName);

                switch (fileType)
                {
                    case "video":
                    case "image":

                        switch (competitionName)
                        {
                            case "GMRT":
                                result = await httpClient.PostAsync(Setting.apiURI + "Competition/UploadVideo", formData);
                                break;

                            case "GarjaMH":
                                result = await httpClient.PostAsync(Setting.apiURI + "Competition/UploadVideoGarjaMH", formData);
                                break;

                            case "VidnyanGanga":
                                result = await httpClient.PostAsync(Setting.apiURI + "Competition/UploadVideoVG", formData);
                                break;
                        }
                        break;

                    case "pdf":
                        result = await httpClient.PostAsync(Setting.apiURI + "Competition/UploadPDF", formData);
                        break;


                }

                // A non-success status throws here, so the catch returns "error" instead of a
                // status name; on success, for example 200, StatusCode.ToString() gives "OK".
                HttpResponseMessage response = result.EnsureSuccessStatusCode();

                httpClient.Dispose();

                return response.StatusCode.ToString();
            }
            catch (Exception e1)
            {
                return "error";
            }
        }
    }
}

/*
 * Registers and updates a school for two programmes through a remote web API, and fetches school
 * records back from it. Each save or update method first copies its arguments onto the current
 * instance. It then serializes that whole instance as JSON and sends it, so the object is both the
 * request body and the holder of the last values sent. Success is read from the response body text
 * alone, parsed as a Boolean, and any exception is logged and turned into false. The read methods
 * all pass a built URL to one private helper, which issues a GET and deserializes the JSON array
 * into new SchoolReg objects.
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
    /// The public properties here are the JSON shape both sent and received. System.Text.Json
    /// matches them by name, case-sensitively by default, so renaming one changes the wire format.
    /// </summary>
    public class SchoolReg
    {
        public string SecurityKey { get; set; }
        /// <summary>
        /// Zero until an update method assigns it or an API response is deserialized into an
        /// instance. Save leaves it untouched, so it goes into the save body with whatever value it
        /// already holds.
        /// </summary>
        public long SchoolId { get; set; }
        public int SchoolNo { get; set; }
        public Member Member { get; set; }
        public string SchoolName { get; set; }
        public string SchoolAddress { get; set; }
        public string SchoolTown { get; set; }
        public string SchoolPincode { get; set; }
        public string PrincipalName { get; set; }
        public string PrincipalMobileNo { get; set; }
        public string SciTeacherName1 { get; set; }
        public string SciTeacherMobileNo1 { get; set; }
        public string SciTeacherName2 { get; set; }
        public string SciTeacherMobileNo2 { get; set; }
        public string SchoolLetterFileName { get; set; }
        /// <summary>
        /// System.Text.Json writes a byte array as a base64 string inside the JSON body, so a large
        /// letter file enlarges the save request accordingly.
        /// </summary>
        public byte[] SchoolLetterFileData { get; set; }
        public DateTime CreateTime { get; set; }
        public string Email { get; set; }
        public string UdiseNo { get; set; }
        public int ProjectCount { get; set; }
        /// <summary>
        /// This is a private field, so it is left out of the serialized request body. Only
        /// GetDataAsync sets it, when the API returns an empty array.
        /// </summary>
        private bool NoRecordFound;


        /// <summary>
        /// Save School Registration for  Science Exhibition
        /// </summary>
        public async Task<bool> Save(string securityKey, string schoolName, string principalName, string principalMNo, string sciTeacherName1,
                            string sciTeacher1MNo, string sciTeacherName2, string sciTeacher2MNo, string schoolLetterFileName, string pincode,
                            string town, string address, string email, Byte[] fileData, string udiseNo)
        {
            // Every public property is serialized with whatever value the instance already holds,
            // including ones not assigned below such as SchoolNo, Member, CreateTime and
            // ProjectCount.
            this.SecurityKey = securityKey;
            this.SchoolName = schoolName;
            this.PrincipalName = principalName;
            this.PrincipalMobileNo = principalMNo;
            this.SciTeacherName1 = sciTeacherName1;
            this.SciTeacherMobileNo1 = sciTeacher1MNo;
            this.SciTeacherName2 = sciTeacherName2;
            this.SciTeacherMobileNo2 = sciTeacher2MNo;
            this.SchoolPincode = pincode;
            this.SchoolTown = town;
            this.SchoolAddress = address;
            this.Email = email;
            this.UdiseNo = udiseNo;
            this.SchoolLetterFileName = schoolLetterFileName;
            this.SchoolLetterFileData = fileData;
            // The using block disposes the client when the method returns, on both the success
            // path and the exception path.
            using (var httpClient = new HttpClient())
            {
                try
                {
                    string req = JsonSerializer.Serialize(this);
                    var content = new StringContent(req, Encoding.UTF8, "application/json");
                    // Endpoint paths are appended directly to Setting.apiURI, so that base value
                    // has to supply the trailing separator. The HTTP status code is not inspected;
                    // only the body decides the result.
                    var getRes = await httpClient.PostAsync(Setting.apiURI + "ScienceExhibition/SaveSchool", content);
                    var result = await getRes.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts "True" or "False" in any letter case. A body of
                    // "true" returns true and "False" returns false. A body of "1", an empty body
                    // or an HTML error page throws FormatException, which ends in the catch and
                    // returns false.
                    if (Convert.ToBoolean(result))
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
                    // Logs the inner exception when there is one, otherwise the exception itself.
                    // The caller sees only false, and the detail exists only in the log.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Save School Registration for VidnyanGanga
        /// </summary>
        public async Task<bool> VGSave(string securityKey, string schoolName, string principalName, string principalMNo, string sciTeacherName1,
                           string sciTeacher1MNo, string sciTeacherName2, string sciTeacher2MNo, string schoolLetterFileName, string pincode,
                           string town, string address, string email, Byte[] fileData, string udiseNo)
        {
            // Same flow as Save, differing only in the endpoint route below.
            this.SecurityKey = securityKey;
            this.SchoolName = schoolName;
            this.PrincipalName = principalName;
            this.PrincipalMobileNo = principalMNo;
            this.SciTeacherName1 = sciTeacherName1;
            this.SciTeacherMobileNo1 = sciTeacher1MNo;
            this.SciTeacherName2 = sciTeacherName2;
            this.SciTeacherMobileNo2 = sciTeacher2MNo;
            this.SchoolPincode = pincode;
            this.SchoolTown = town;
            this.SchoolAddress = address;
            this.Email = email;
            this.UdiseNo = udiseNo;
            this.SchoolLetterFileName = schoolLetterFileName;
            this.SchoolLetterFileData = fileData;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    string req = JsonSerializer.Serialize(this);
                    var content = new StringContent(req, Encoding.UTF8, "application/json");
                    // Posts to the VidnyanGanga route; the body and the parsing of the result
                    // match Save.
                    var getRes = await httpClient.PostAsync(Setting.apiURI + "VidnyanGanga/SaveSchool", content);
                    var result = await getRes.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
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
        /// School Registration Update for Science Exhibition
        /// </summary>
        public async Task<bool> Update(string securityKey, long schoolId, string schoolName, string principalName, string principalMNo, string sciTeacherName1,
                        string sciTeacher1MNo, string sciTeacherName2, string sciTeacher2MNo, string pincode,
                        string town, string address, string email, string udiseNo)
        {
            // Unlike Save, the school letter file name and data are not assigned here. Any values
            // already on this instance from an earlier call are still serialized and sent with the
            // update.
            this.SchoolId = schoolId;
            this.SecurityKey = securityKey;
            this.SchoolName = schoolName;
            this.PrincipalName = principalName;
            this.PrincipalMobileNo = principalMNo;
            this.SciTeacherName1 = sciTeacherName1;
            this.SciTeacherMobileNo1 = sciTeacher1MNo;
            this.SciTeacherName2 = sciTeacherName2;
            this.SciTeacherMobileNo2 = sciTeacher2MNo;
            this.SchoolPincode = pincode;
            this.SchoolTown = town;
            this.SchoolAddress = address;
            this.Email = email;
            this.UdiseNo = udiseNo;

            using (var httpClient = new HttpClient())
            {
                try
                {
                    string req = JsonSerializer.Serialize(this);
                    var content = new StringContent(req, Encoding.UTF8, "application/json");
                    // Sent as PUT rather than POST. The URL carries no identifier, so SchoolId,
                    // assigned first above, travels only inside the JSON body.
                    var getRes = await httpClient.PutAsync(Setting.apiURI + "ScienceExhibition/UpdateSchool", content);
                    var result = await getRes.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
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
        /// School Registration Update for VidnyanGanga
        /// </summary>
        public async Task<bool> VGUpdate(string securityKey, long schoolId, string schoolName, string principalName, string principalMNo, string sciTeacherName1,
                        string sciTeacher1MNo, string sciTeacherName2, string sciTeacher2MNo, string pincode,
                        string town, string address, string email, string udiseNo)
        {
            this.SchoolId = schoolId;
            this.SecurityKey = securityKey;
            this.SchoolName = schoolName;
            this.PrincipalName = principalName;
            this.PrincipalMobileNo = principalMNo;
            this.SciTeacherName1 = sciTeacherName1;
            this.SciTeacherMobileNo1 = sciTeacher1MNo;
            this.SciTeacherName2 = sciTeacherName2;
            this.SciTeacherMobileNo2 = sciTeacher2MNo;
            this.SchoolPincode = pincode;
            this.SchoolTown = town;
            this.SchoolAddress = address;
            this.Email = email;
            this.UdiseNo = udiseNo;

            using (var httpClient = new HttpClient())
            {
                try
                {
                    string req = JsonSerializer.Serialize(this);
                    var content = new StringContent(req, Encoding.UTF8, "application/json");
                    // Same PUT flow as Update, against the VidnyanGanga route.
                    var getRes = await httpClient.PutAsync(Setting.apiURI + "VidnyanGanga/UpdateSchool", content);
                    var result = await getRes.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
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
        /// Get School Registration By Id for Science Exhibition
        /// </summary>
        public async Task<List<SchoolReg>> GetSchoolById(string securityKey, long schoolId)
        {
            // The security key and id are concatenated into the query string as given. For
            // example, key "k1" and id 42 produce
            // "ScienceExhibition/GetSchoolById?securityKey=k1&schoolId=42" after the base URI. A
            // list comes back even for one id, and it is empty when nothing is found or the call
            // fails.
            return await this.GetDataAsync(Setting.apiURI + "ScienceExhibition/GetSchoolById?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }

        /// <summary>
        /// Get School Registration By Id for Vidnyan Ganga
        /// </summary>
        public async Task<List<SchoolReg>> GetVGSchoolById(string securityKey, long schoolId)
        {
            return await this.GetDataAsync(Setting.apiURI + "VidnyanGanga/GetSchoolById?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }


        /// <summary>
        /// Get All School List for Science Exhibition
        /// </summary>
        public async Task<List<SchoolReg>> GetAllSchool()
        {
            // Unlike GetVGAllSchool, this request sends no security key.
            return await this.GetDataAsync(Setting.apiURI + "ScienceExhibition/GetAllSchool");
        }

        /// <summary>
        /// Get All School List for Vidnyan Ganga
        /// </summary>
        public async Task<List<SchoolReg>> GetVGAllSchool(string securityKey)
        {
            // Same helper as the other reads; the key is appended unchanged as the only query
            // parameter.
            return await this.GetDataAsync(Setting.apiURI + "VidnyanGanga/GetAllSchool?securityKey=" + securityKey);
        }




        /// <summary>
        /// Get API Data Information (Common Method)
        /// </summary>
        private async Task<List<SchoolReg>> GetDataAsync(string uri)
        {
            // Starts as an empty list, so both the "no records" path and the exception path return
            // an empty list rather than null.
            List<SchoolReg> lstSchool = new List<SchoolReg>();

            string apiResponse = null;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var initialResponse = await httpClient.GetAsync(uri);
                    apiResponse = await initialResponse.Content.ReadAsStringAsync();
                    // Only the exact body "[]" takes this branch. An empty array written with
                    // spaces, such as "[ ]", falls through to deserialization instead, which also
                    // yields an empty list.
                    if (apiResponse == "[]")
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        // Deserialization creates fresh SchoolReg instances and does not fill in
                        // this one. If it throws, lstSchool still holds the empty list created
                        // above.
                        lstSchool = JsonSerializer.Deserialize<List<SchoolReg>>(apiResponse);
                    }
                    return lstSchool;
                }
                catch (Exception ex)
                {
                    // Any failure here, whether network, reading or malformed JSON, is logged and
                    // returns the empty list. Callers therefore cannot tell an error apart from a
                    // response with no schools.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstSchool;
                }
            }
        }
    }
}

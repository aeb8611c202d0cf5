/*
 * SchoolReg is a school registered for the competition, together with the remote API calls that
 * save, update and look up schools. The three write methods copy their arguments into this
 * instance, serialize the whole object as JSON, send it by POST or PUT, and read the body as a
 * boolean. Lookups build a query URL and share GetDataAsync, which returns a list of schools or an
 * empty list. GenerateVCardFile calls a Common endpoint and reports its result as a boolean. Each
 * call logs exceptions through ExceptionLog and returns false or an empty list instead of
 * throwing.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class SchoolReg
    {
        private Boolean NoRecordFound;
        public string SecurityKey { get; set; }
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
        /// System.Text.Json writes a byte array as a base64 string, so any letter content held here
        /// is included in the JSON body of every write method.
        /// </summary>
        public byte[] SchoolLetterFileData { get; set; }
        public DateTime CreateTime { get; set; }
        public string Email { get; set; }
        public int ProjectCount { get; set; }
        public string UdiseNo { get; set; }
        public bool IsWhatsappNo { get; set; }
        /// <summary>
        /// SchoolId is not set here, so a fresh instance sends 0, and a reused one sends whatever
        /// id it already holds. IsWhatsappNo is also left as it stands. The reply body is parsed as
        /// a boolean, and non-boolean text becomes false.
        /// </summary>
        public async Task<bool> Save(string securityKey, string schoolName, string principalName, string principalMNo,
                                     string sciTeacherName1, string sciTeacher1MNo, string sciTeacherName2, string sciTeacher2MNo,
                                                     string pincode, string town, string address, string email, string udiseNo)
        {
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
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/SaveSchool";
                    HttpResponseMessage response = await _httpClient.PostAsync(url, data);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        /// <summary>
        /// Sets the same fields as Save, plus SchoolId, which picks the record to change, and sends
        /// them with PUT to UpdateSchool.
        /// </summary>
        public async Task<bool> Update(string securityKey, long schoolId, string schoolName, string principalName, string principalMNo,
                                       string sciTeacherName1, string sciTeacher1MNo, string sciTeacherName2, string sciTeacher2MNo,
                                                                   string pincode, string town, string address, string email, string udiseNo)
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
            this.UdiseNo = udiseNo;
            this.Email = email;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/UpdateSchool";
                    HttpResponseMessage response = await _httpClient.PutAsync(url, data);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        /// <summary>
        /// Sets only the id, key, principal name, principal mobile number and the WhatsApp flag.
        /// The rest of the instance is still serialized, so on a fresh object the school name,
        /// address and teacher fields go out as null.
        /// </summary>
        public async Task<bool> UpdateSchoolData(string securityKey, long schoolId, string principalName, string principalMNo, bool isWhatsappNo)
        {
            this.SchoolId = schoolId;
            this.SecurityKey = securityKey;
            this.PrincipalName = principalName;
            this.PrincipalMobileNo = principalMNo;
            this.IsWhatsappNo = isWhatsappNo;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    var data = new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
                    var url = Setting.apiURI + "Competition/UpdateSchoolData";
                    HttpResponseMessage response = await _httpClient.PutAsync(url, data);
                    string result = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(result))
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        /// <summary>
        /// Each lookup returns a list even when at most one school is expected. An empty list means
        /// either no match or a failed call, since GetDataAsync reports both the same way.
        /// </summary>
        public async Task<List<SchoolReg>> GetSchoolById(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetSchoolById?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }
        public async Task<List<SchoolReg>> GetSchoolByUdiseNo(string securityKey, string udiseNo)
        {
            // The UDISE number is a string placed directly into the query string after the key.
            return await GetDataAsync(Setting.apiURI + "Competition/GetSchoolByUdiseNo?securityKey=" + securityKey + "&udiseNo=" + udiseNo);
        }
        public async Task<List<SchoolReg>> GetCoordinatorSchool(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetCoordinatorSchool?securityKey=" + securityKey);
        }
        public async Task<List<SchoolReg>> GetCoordinatorRegisteredSchool(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetCoordinatorRegisteredSchool?securityKey=" + securityKey);
        }
        public async Task<List<SchoolReg>> GetAllSchool(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Competition/GetAllSchool?securityKey=" + securityKey);
        }
        /// <summary>
        /// Unlike the other calls, this one goes to the Common controller rather than Competition,
        /// and it reports only the boolean that the endpoint returns.
        /// </summary>
        public async Task<bool> GenerateVCardFile(string securityKey)
        {
            return await GetVCardFileStatusAsync(Setting.apiURI + "Common/GenerateVCardFile?securityKey=" + securityKey);
        }
        /// <summary>
        /// A body of exactly "[]" returns the empty list created here. Any other body is
        /// deserialized as a JSON array of SchoolReg, with case-sensitive name matching. Exceptions
        /// are logged, and the empty list is returned.
        /// </summary>
        private async Task<List<SchoolReg>> GetDataAsync(string uri)
        {
            List<SchoolReg> lstSchool = new List<SchoolReg>();
            string result = null;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await _httpClient.GetAsync(uri);
                    result = await response.Content.ReadAsStringAsync();
                    if ((result == "[]"))
                    {
                        NoRecordFound = true;
                    }
                    else
                    {
                        lstSchool = JsonSerializer.Deserialize<List<SchoolReg>>(result);
                    }
                    return lstSchool;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstSchool;
                }
            }
        }
        /// <summary>
        /// Sends a GET to the given URI and parses the body with Convert.ToBoolean. Text other than
        /// true or false throws FormatException, which is logged and reported as false.
        /// </summary>
        private async Task<bool> GetVCardFileStatusAsync(string uri)
        {
            string result = null;
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        HttpResponseMessage response = await _httpClient.GetAsync(uri);
                        result = await response.Content.ReadAsStringAsync();
                        return Convert.ToBoolean(result);
                    }
                    return false;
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

/*
 * Represents one school staff member and carries its own calls to the web API. Save and Update
 * copy their arguments onto this instance and wrap each lookup id in a new object that holds only
 * that id. They then serialize the whole instance as JSON, send it, and read the reply body as a
 * boolean. The read methods build a query URL from Setting.apiURI and share GetDataAsync, which
 * turns the JSON array reply into SchoolStaff objects. Any exception inside these calls is logged
 * through ExceptionLog and returned as false, null or an empty list rather than thrown.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class SchoolStaff
    {
        /// <summary>
        /// Save and Update send this in the JSON body. The read methods pass their own securityKey
        /// argument in the query string instead.
        /// </summary>
        public string SecurityKey { get; set; }
        public long StaffId { get; set; }
        public School School { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public Role Role { get; set; }
        /// <summary>
        /// Computed on each read and joined with single spaces, so a null MiddleName leaves two
        /// spaces: A, null, C gives "A  C". System.Text.Json also writes this read-only property
        /// into the JSON that Save and Update send.
        /// </summary>
        public string FullName
        {
            get
            {
                return FirstName + " " + MiddleName + " " + LastName;
            }
        }
        public Gender Gender { get; set; }
        public string BirthDate { get; set; }
        public SocialCategory SocialCategory { get; set; }
        public TeacherType TeacherType { get; set; }
        public AppointmentNature AppointmentNature { get; set; }
        public string JoiningDate { get; set; }
        public string AcademicQualification { get; set; }
        public string ProfessionalQualification { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
        public string AadharNo { get; set; }
        public bool IsActive { get; set; }
        public bool IsAppDownloaded { get; set; }
        public string PhotoFileName { get; set; }

        /// <summary>
        /// Posts the whole instance to Client/SaveSchoolStaff. StaffId is not set here, so a new
        /// instance sends 0. Properties not listed, such as Role or PhotoFileName, go out with
        /// whatever value the instance already holds.
        /// </summary>
        public async Task<bool> Save(string securityKey, string firstName, string middleName, string lastName, long genderId, string birthDate, long socialCategoryId, long teacherTypeId, long appointmentNatureId, string joiningDate, string academicQualification
             , string professionalQualification, string mobileNo, string email, string aadharNo, long schoolId)
        {
            SecurityKey = securityKey;
            School = new School();
            School.SchoolId = schoolId;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Gender = new Gender();
            Gender.GenderId = genderId;
            BirthDate = birthDate;
            SocialCategory = new SocialCategory();
            SocialCategory.SocialCategoryId = socialCategoryId;
            TeacherType = new TeacherType();
            TeacherType.TeacherTypeId = teacherTypeId;
            AppointmentNature = new AppointmentNature();
            AppointmentNature.AppointmentNatureId = appointmentNatureId;
            JoiningDate = joiningDate;
            AcademicQualification = academicQualification;
            ProfessionalQualification = professionalQualification;
            MobileNo = mobileNo;
            Email = email;
            AadharNo = aadharNo;
            // A saved record is always sent as active; no argument controls this.
            IsActive = true;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var objData = JsonSerializer.Serialize(this);
                    var content = new StringContent(objData, Encoding.UTF8, "application/json");
                    // The HTTP status code is not checked; only the reply body decides the result.
                    var response = await httpClient.PostAsync(Setting.apiURI + "Client/SaveSchoolStaff", content);
                    var apiResponse = await response.Content.ReadAsStringAsync();
                    // Convert.ToBoolean accepts true or false in any case, with surrounding
                    // spaces. A null body gives false, and any other text throws FormatException,
                    // which the catch below logs and turns into false.
                    if (Convert.ToBoolean(apiResponse))
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    // Logs the inner exception's text when there is one, otherwise the exception's
                    // own, then reports failure as false.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
        

        /// <summary>
        /// Same steps and endpoint as the Save overload above; only the argument order differs,
        /// with securityKey second to last. The two stay distinct because the first begins with
        /// four strings and this one with three strings and then a long.
        /// </summary>
        public async Task<bool> Save(string firstName, string middleName, string lastName, long genderId, string birthDate, long socialCategoryId, long teacherTypeId, long appointmentNatureId, string joiningDate, string academicQualification
             , string professionalQualification, string mobileNo, string email, string aadharNo, string securityKey, long schoolId)
        {
            SecurityKey = securityKey;
            School = new School();
            School.SchoolId = schoolId;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Gender = new Gender();
            Gender.GenderId = genderId;
            BirthDate = birthDate;
            SocialCategory = new SocialCategory();
            SocialCategory.SocialCategoryId = socialCategoryId;
            TeacherType = new TeacherType();
            TeacherType.TeacherTypeId = teacherTypeId;
            AppointmentNature = new AppointmentNature();
            AppointmentNature.AppointmentNatureId = appointmentNatureId;
            JoiningDate = joiningDate;
            AcademicQualification = academicQualification;
            ProfessionalQualification = professionalQualification;
            MobileNo = mobileNo;
            Email = email;
            AadharNo = aadharNo;
            IsActive = true;
            using (var httpClient = new HttpClient())
            {

                try
                {
                    var objData = JsonSerializer.Serialize(this);
                    var content = new StringContent(objData, Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "Client/SaveSchoolStaff", content);
                    var apiResponse = await response.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(apiResponse))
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
        /// Like Save, but it also sets StaffId and sends with PUT, choosing the endpoint from
        /// IsFullUpdate.
        /// </summary>
        public async Task<bool> Update(string securityKey, long staffId, string firstName, string middleName, string lastName, long genderId, string birthDate, long socialCategoryId, long teacherTypeId, long appointmentNatureId, string joiningDate, string academicQualification
             , string professionalQualification, string mobileNo, string email, string aadharNo, bool IsFullUpdate, long schoolId)
        {
            SecurityKey = securityKey;
            StaffId = staffId;
            School = new School();
            School.SchoolId = schoolId;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Gender = new Gender();
            Gender.GenderId = genderId;
            BirthDate = birthDate;
            SocialCategory = new SocialCategory();
            SocialCategory.SocialCategoryId = socialCategoryId;
            TeacherType = new TeacherType();
            TeacherType.TeacherTypeId = teacherTypeId;
            AppointmentNature = new AppointmentNature();
            AppointmentNature.AppointmentNatureId = appointmentNatureId;
            JoiningDate = joiningDate;
            AcademicQualification = academicQualification;
            ProfessionalQualification = professionalQualification;
            MobileNo = mobileNo;
            Email = email;
            AadharNo = aadharNo;
            IsActive = true;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    
                        var objData = System.Text.Json.JsonSerializer.Serialize(this);
                        var content = new StringContent(objData, Encoding.UTF8, "application/json");
                        Task<HttpResponseMessage> response;
                        // True targets UpdateStaffFullProfile and false targets
                        // UpdateStaffPartialProfile; both receive the same full JSON body.
                        if (IsFullUpdate)
                            response = httpClient.PutAsync(Setting.apiURI + "Client/UpdateStaffFullProfile", content);
                        else
                            response = httpClient.PutAsync(Setting.apiURI + "Client/UpdateStaffPartialProfile", content);
                        // The inner await waits for the PUT response, the outer one for its body
                        // text.
                        var apiResponse = await (await response).Content.ReadAsStringAsync();
                        if (Convert.ToBoolean(apiResponse))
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

        public async Task<List<SchoolStaff>> GetTeacherBySchoolId(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "Client/GetTeacherBySchoolId?securityKey=" + securityKey + "&schoolId=" + schoolId);
        }

        /// <summary>
        /// Takes no staff id argument; it reads this instance's StaffId, so callers must set that
        /// first or 0 is sent. Returns the first entry of the reply, or null when the list is
        /// empty, which includes a failed call.
        /// </summary>
        public async Task<SchoolStaff> GetStaffByStaffId(string securityKey)
        {
            var staffDetail = await GetDataAsync(Setting.apiURI + "Client/GetStaffBySchoolId?securityKey=" + securityKey + "&staffId=" + StaffId);
            if (staffDetail.Count > 0)
                return staffDetail[0];
            return null;
        }

        /// <summary>
        /// Returns a new empty list both for an exact [] body and after any exception, so an empty
        /// result looks like a failed call. Other bodies are deserialized with default options, so
        /// JSON property names must match these C# names exactly, case included.
        /// </summary>
        private async Task<List<SchoolStaff>> GetDataAsync(string uri)
        {
            var lstStaff = new List<SchoolStaff>();
            string apiResponse = null;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    // Compares raw text, so a body such as [ ] skips this shortcut; the
                    // deserializer then also yields an empty list.
                    if (apiResponse != "[]")
                    {
                        return JsonSerializer.Deserialize<List<SchoolStaff>>(apiResponse);
                    }
                    return lstStaff;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstStaff;
                }
            }
        }
    }
}

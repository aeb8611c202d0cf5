/*
 * Holds a school's profile, lookup lists and uploaded images, and acts as the client for the
 * school-related web API. Save posts a whole School as JSON and reads the reply body as a boolean.
 * Each fetch method builds a GET URL from Setting.apiURI plus a path and query string and hands it
 * to the private GetDataAsync, which deserializes a JSON array of School. Failures are logged
 * through ExceptionLog and turned into false or an empty list rather than thrown. The API methods
 * use no instance state, so any School instance can call them.
 */
using TELRANOR.Core.Enum;
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class School
    {
        public string SecurityKey { get; set; }
        public long SchoolId { get; set; }
        public Institute Institute { get; set; }
        public Village Village { get; set; }
        public string UDISENo { get; set; }
        public string SchoolName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public Pincode Pincode { get; set; }
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        /// <summary>
        /// No converter or options are passed to JsonSerializer in this class, so this enum travels
        /// in JSON as its number, not its name.
        /// </summary>
        public TELRANOR.Core.Enum.Lists.Language DataLanguage { get; set; }
        public SchoolLocation SchoolLocation { get; set; }
        public SchoolType SchoolType { get; set; }
        public SchoolManagementType SchoolManagementType { get; set; }
        public string Email { get; set; }
        public string ContactNo { get; set; }
        public string Website { get; set; }
        public string EstablishmentYear { get; set; }
        public List<Student> lstStaff { get; set; }
        public List<SchoolClass> lstClass { get; set; }
        public List<SchoolDivision> lstSection { get; set; }
        public List<Subject> lstSubject { get; set; }
        public SchoolAcademicYear SchoolAcademicYear { get; set; }
        public List<Gender> lstGender { get; set; }
        public List<SocialCategory> lstSocialCategory { get; set; }
        public List<Religion> lstReligion { get; set; }
        public List<DifferentAbilityType> lstDifferentAbilityType { get; set; }
        public List<Language> lstLanguage { get; set; }
        public List<AdmissionQuota> lstAdmissionQuota { get; set; }
        public List<Weekday> lstWeekday { get; set; }
        public List<SchoolBoard> lstBoard { get; set; }
        public SchoolBoard SchoolBoard { get; set; }
        public DateTime DateTime { get; set; }
        public List<Priority> lstPriority { get; set; }
        public List<SupportTicketCategory> lstSupportTicketCategory { get; set; }
        public List<Role> lstRole { get; set; }
        public List<Role> lstSocietyRole { get; set; }
        public List<LearningMedium> lstLearningMedium { get; set; }
        public List<Nationality> lstNationality { get; set; }
        public List<SchoolClass> lstAllClasses { get; set; }
        public string LogoFileName { get; set; }
        /// <summary>
        /// System.Text.Json writes byte arrays as Base64 strings, so the logo grows by about a
        /// third inside the JSON that Save sends; PaymentImageData is handled the same way.
        /// </summary>
        public byte[] LogoFile { get; set; }
        public string SchoolCategory { get; set; }
        public string ClassFrom { get; set; }
        public string ClassTo { get; set; }
        public string Status { get; set; }
        public string AffBoardSecondary { get; set; }
        public string AffBoardHigherSecondary { get; set; }
        public string PreprimaryAvailable { get; set; }
        public string LibraryAvailable { get; set; }
        public string FunctionalLaptop { get; set; }
        public string FunctionalDesktop { get; set; }
        public string FunctionalTablet { get; set; }
        public string InternetAvailable { get; set; }
        public string TotalStudents { get; set; }
        public string TotalTeachers { get; set; }
        public int MembershipType { get; set; }
        public string ReferralCode { get; set; }
        public string AdvtImage { get; set; }
        public string BackgroundImage { get; set; }
        public string PaymentImageName { get; set; }
        public byte[] PaymentImageData { get; set; }
        public DateTime RegistrationDate { get; set; }
        public District District { get; set; }
        /// <summary>
        /// Sends the school passed in, not this instance, so the object it is called on can be
        /// empty. The reply body must read as boolean text such as "true" or "False"; the HTTP
        /// status code is not checked, so any other text makes Convert.ToBoolean throw, which lands
        /// in the catch and yields false.
        /// </summary>
        public async Task<bool> Save(School school)
        {
            // A new HttpClient is created and disposed for each call; nothing is shared between
            // calls.
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    var json = JsonSerializer.Serialize(school);
                    StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    // Setting.apiURI is joined by plain concatenation, so it must end with a
                    // slash: a base ending in "/api/" gives ".../api/Institute/SaveSchool".
                    HttpResponseMessage httpResponseMessage = await httpClient.PostAsync(Setting.apiURI + "Institute/SaveSchool", stringContent);
                    string responseResult = await httpResponseMessage.Content.ReadAsStringAsync();
                    if (Convert.ToBoolean(responseResult))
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
                    // Logs the inner exception when there is one, otherwise the exception itself,
                    // then reports false, so callers see the failure only through the return
                    // value.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }

        }
        /// <summary>
        /// Each fetch method only builds a URL; numbers such as subDistrictId become text through
        /// string concatenation, and all error handling happens in GetDataAsync.
        /// </summary>
        public async Task<List<School>> GetSchoolBySalesExecutive(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/GetSchoolBySalesExecutive?securityKey=" + securityKey);
        }
        public async Task<List<School>> SearchSchool(string securityKey, long subDistrictId, string keyword)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/SearchSchool?securityKey=" + securityKey + "&subDistrictId=" + subDistrictId + "&keyword=" + keyword);
        }
        public async Task<List<School>> GetScholarSchool(string securityKey, int schoolType)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/GetScholarSchool?securityKey=" + securityKey + "&schoolType=" + schoolType);
        }
        public async Task<List<School>> SearchSchoolsByReferalCode(string securityKey, string referralCode)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/SearchSchoolsByReferalCode?securityKey=" + securityKey + "&referralCode=" + referralCode);
        }

        public async Task<List<School>> GetSchoolByDistrictId(string securityKey, long districtId)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/GetSchoolByDistrictId?securityKey=" + securityKey + "&districtId=" + districtId);
        }
        /// <summary>
        /// Sends no security key. Returns the first school in the reply, or null when the list is
        /// empty; since GetDataAsync returns an empty list on error, a failed call also gives null.
        /// </summary>
        public async Task<School> GetSchoolIdByReferalCode(string referralCode)
        {
            List<School> lstSchool = new List<School>();
            lstSchool = await GetDataAsync(Setting.apiURI + "Institute/GetSchoolIdByReferalCode?referralCode=" + referralCode);
            if (lstSchool.Count > 0)
            {
                return lstSchool[0];
            }
            return null;

        }
        public async Task<List<School>> GetAllSchool(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/GetAllSchool?securityKey=" + securityKey);
        }
        /// <summary>
        /// Galravo endpoints reuse the School shape; only the fields the service fills will be set.
        /// </summary>
        public async Task<List<School>> GetGalravoMaster(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Galravo/GetMaster?securityKey=" + securityKey);
        }
        public async Task<List<School>> GetStandardMediumBoard(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Galravo/GetStandardMediumBoard?securityKey=" + securityKey);
        }
        /// <summary>
        /// Returns an empty list both for a reply of exactly "[]" and for any exception, so callers
        /// cannot tell "no match" from a failed request. The check compares raw text, so "[ ]" or
        /// other spacing skips the shortcut and is deserialized instead, which also gives an empty
        /// list.
        /// </summary>
        private async Task<List<School>> GetDataAsync(string uri)
        {
            List<School> lstSchool = new List<School>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri);
                    result = await httpResponseMessage.Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        // Default JsonSerializer options match property names case-sensitively, so
                        // reply fields must be named exactly like the properties here (SchoolName,
                        // not schoolName), or they stay at their defaults.
                        lstSchool = JsonSerializer.Deserialize<List<School>>(result);
                        return lstSchool;
                    }
                    else
                    {
                        return lstSchool;
                    }
                }
                catch (Exception ex)
                {
                    // Covers network errors and invalid JSON alike; the list returned is still the
                    // empty one created at the start, because a failed Deserialize never assigns
                    // it.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstSchool;
                }
            }

        }
    }
}

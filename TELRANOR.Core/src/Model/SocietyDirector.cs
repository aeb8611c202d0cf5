/*
 * Represents a director of an institute's society and wraps its web API calls. Save and Update
 * copy their arguments onto this instance and build stub Institute and Role objects that carry
 * only ids. They then serialize the whole instance to a Society endpoint and read the reply as a
 * boolean. The two read methods share GetDataAsync, which turns a JSON array into SocietyDirector
 * objects. Exceptions are logged through ExceptionLog and returned as false, null or an empty list
 * rather than thrown.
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
    public class SocietyDirector
    {
        public string SecurityKey { get; set; }
        public long DirectorId { get; set; }
        public Institute Institute { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public Role Role { get; set; }
        /// <summary>
        /// Joined the same way as SchoolStaff.FullName, so a null MiddleName leaves two spaces. The
        /// value is also written into the JSON that Save and Update send.
        /// </summary>
        public string FullName
        {
            get
            {
                return FirstName + " " + MiddleName + " " + LastName;
            }
        }

        public string MobileNo { get; set; }
        /// <summary>
        /// No method here sets Member; it is serialized with whatever the instance holds, which is
        /// null on a new object.
        /// </summary>
        public Member Member { get; set; }
        public string Email { get; set; }
        public bool IsActive { get; set; }
        public bool IsAppDownloaded { get; set; }
        public string PhotoFileName { get; set; }

        /// <summary>
        /// Posts to Society/SaveDirector with a new Institute holding only instituteId and a new
        /// Role holding only roleId. DirectorId is not set, so a new instance sends 0, and IsActive
        /// is forced to true. Returns true only when the reply body parses as true, and false
        /// otherwise or on any exception.
        /// </summary>
        public async Task<bool> Save(string securityKey, string firstName, string middleName, string lastName, string mobileNo
              , string email, long roleId, long instituteId)
        {
            SecurityKey = securityKey;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            MobileNo = mobileNo;
            Email = email;
            IsActive = true;
            Institute = new Institute();
            Institute.InstituteId = instituteId;
            Role = new Role();
            Role.RoleId = roleId;

            using (var httpClient = new HttpClient())
            {
                try
                {
                    var objData = JsonSerializer.Serialize(this);
                    var content = new StringContent(objData, Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "Society/SaveDirector", content);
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
        /// Sets DirectorId and sends with PUT to Society/UpdateDirectorProfile. It takes no
        /// institute id and leaves Institute untouched, so the JSON carries whatever Institute the
        /// instance already has, which is null on a new object.
        /// </summary>
        public async Task<bool> Update(string securityKey, long directorId, string firstName, string middleName, string lastName, string mobileNo
             , string email, long roleId)
        {
            SecurityKey = securityKey;
            DirectorId = directorId;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            MobileNo = mobileNo;
            Email = email;
            IsActive = true;
            Role = new Role();
            Role.RoleId = roleId;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var objData = System.Text.Json.JsonSerializer.Serialize(this);
                    var content = new StringContent(objData, Encoding.UTF8, "application/json");
                    var response = await httpClient.PutAsync(Setting.apiURI + "Society/UpdateDirectorProfile", content);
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
        /// Returns the first director in the reply, or null when the list is empty, including after
        /// a failed call.
        /// </summary>
        public async Task<SocietyDirector> GetDirectorById(string securityKey, long directorId)
        {
            var instDirector = await GetDataAsync(Setting.apiURI + "Society/GetDirectorById?securityKey=" + securityKey + "&directorId=" + directorId);
            if (instDirector.Count > 0)
                return instDirector[0];
            return null;
        }

        public async Task<List<SocietyDirector>> GetDirectorByInstituteId(string securityKey, long instituteId)
        {
            return await GetDataAsync(Setting.apiURI + "Society/GetDirectorByInstituteId?securityKey=" + securityKey + "&instituteId=" + instituteId);
        }

        /// <summary>
        /// Returns a new empty list for an exact [] body or after any exception. Other bodies go to
        /// the deserializer with default, case-sensitive options.
        /// </summary>
        private async Task<List<SocietyDirector>> GetDataAsync(string uri)
        {
            var lstDirector = new List<SocietyDirector>();
            string apiResponse = null;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    apiResponse = await response.Content.ReadAsStringAsync();
                    if (apiResponse != "[]")
                    {
                        return JsonSerializer.Deserialize<List<SocietyDirector>>(apiResponse);
                    }
                    return lstDirector;
                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return lstDirector;
                }
            }
        }
    }
}

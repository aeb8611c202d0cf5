/*
 * Holds one Galravo user record, tying together a Student, SchoolBoard, SchoolClass,
 * LearningMedium and Order. The same class also calls the server routes that read and write these
 * records. The three readers build a GET URL from Setting.apiURI, a route and a query string, then
 * hand it to GetDataAsync, which turns the JSON array into a list and returns an empty list on any
 * failure. The three writers serialize a whole GalravoUser as the request body and turn the
 * server's plain true or false reply into a bool. No state is kept between calls; an instance is
 * needed only to reach the methods.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class GalravoUser
    {
        public long GalravoUserId { get; set; }
        /// <summary>
        /// Readers pass their own key as a query parameter, while writers send this property inside
        /// the serialized object.
        /// </summary>
        public string SecurityKey { get; set; }
        public SchoolBoard Board { get; set; }
        public Student Student { get; set; }
        public SchoolClass Standard { get; set; }
        public LearningMedium LearningMedium { get; set; }
        public Order Order { get; set; }
        public DateTime CreateTime { get; set; }
        public int GalravoLevel { get; set; }
        public int TotalSubscription { get; set; }

        /// <summary>
        /// securityKey and mobileNo go into the query string unencoded, so they must already be
        /// URL-safe. Setting.apiURI must end with a separator for the route to join onto it.
        /// </summary>
        public async Task<List<GalravoUser>> GetGalravoUserStudent(string securityKey, string mobileNo)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetGalravoUserStudent?securityKey={securityKey}&mobileNo={mobileNo}");
        }

        /// <summary>
        /// This reader calls a product/ route instead of galravo/, but it still parses the reply as
        /// an array of GalravoUser.
        /// </summary>
        public async Task<List<GalravoUser>> GetGalravoStudentByOrderId(string securityKey, long orderId)
        {
            return await GetDataAsync(Setting.apiURI + $"product/GetGalravoStudentByOrderId?securityKey={securityKey}&orderId={orderId}"); 
        }

        public async Task<List<GalravoUser>> GetGalravoUser(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetGalravoUser?securityKey={securityKey}&studentId={studentId}");
        }

        /// <summary>
        /// This is the GET path shared by the three readers. A body of exactly "[]" returns a new
        /// empty list without parsing. Any other body goes to JsonSerializer with default options,
        /// which match property names case-sensitively, so the server's keys must equal these
        /// property names. The body "null" comes back as a null list. An empty body or non-JSON
        /// text makes Deserialize throw, and the catch returns the empty list without logging, so
        /// an empty result means either no rows or a failed request.
        /// </summary>
        private async Task<List<GalravoUser>> GetDataAsync(string uri)
        {
            List<GalravoUser> lstGalravoUser = new List<GalravoUser>();
            string json = null;

            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    // The status code is not inspected; whatever body comes back, such as an error
                    // page, reaches the parser and then the catch.
                    var response = await hc.GetAsync(uri);
                    json = await response.Content.ReadAsStringAsync();

                    if (json != "[]")
                    {
                        return JsonSerializer.Deserialize<List<GalravoUser>>(json);
                    }
                    else
                    {
                        return lstGalravoUser;
                    }
                }
                catch (Exception ex)
                {
                    return lstGalravoUser;
                }
            }
        }

        /// <summary>
        /// Posts the whole object as JSON and passes the reply through Convert.ToBoolean. "true" or
        /// "True" gives true and "false" gives false. Any other text throws FormatException, which
        /// is logged and reported as false.
        /// </summary>
        public async Task<bool> Save(GalravoUser galravoUser)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<GalravoUser>(galravoUser);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PostAsync(Setting.apiURI + $"galravo/SaveGalravoUser", payload);
                    string result = await response.Content.ReadAsStringAsync();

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
                    // Logs the inner exception's text when there is one, otherwise the exception's
                    // own, so a network error wrapped by HttpClient is recorded by its cause.
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Uses the same request shape as Save but sends it with PUT to UpdateGalravoUserOrderId.
        /// The whole object is sent, not only its Order.
        /// </summary>
        public async Task<bool> UpdateGalravoUserOrderId(GalravoUser galravoUser)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<GalravoUser>(galravoUser);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PutAsync(Setting.apiURI + $"galravo/UpdateGalravoUserOrderId", payload);
                    string result = await response.Content.ReadAsStringAsync();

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
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// PUT counterpart of Save on the UpdateGalravoUser route, with the same true or false
        /// mapping and logging.
        /// </summary>
        public async Task<bool> Update(GalravoUser galravoUser)
        {
            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var serializedData = JsonSerializer.Serialize<GalravoUser>(galravoUser);
                    var payload = new StringContent(serializedData, Encoding.UTF8, "application/json");
                    var response = await hc.PutAsync(Setting.apiURI + $"galravo/UpdateGalravoUser", payload);
                    string result = await response.Content.ReadAsStringAsync();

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
                    Helper.ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
    }
}

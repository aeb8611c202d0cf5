/*
 * Asks the API to produce competition certificates and reports only whether each request
 * succeeded. Every public method builds a CompetitionReport endpoint URL from the security key and
 * the ids it takes, then passes it to GetDataAsync. GetDataAsync issues a GET and turns the
 * outcome into a boolean; the response body is read, but no certificate data reaches the caller.
 * The instance's own SecurityKey plays no part in the requests.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model.Competition
{
    public class CompetitionReport
    {
        public string SecurityKey { get; set; }

        #region Methods
        public async Task<bool> GetOfficerJrCertificate(string securityKey, long participantId)
        {
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetOfficerJrCertificate?" + "securitykey=" + securityKey + "&participantId=" + participantId);
        }

        public async Task<bool> GetGuideTeacherCertificate(string securityKey, long projectNo, int teacherNo)
        {
            // projectNo and teacherNo are appended as decimal text. For example, projectNo 57 and
            // teacherNo 2 give "&projectNo=57&teacherNo=2" after the key.
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetGuideTeacherCertificate?" + "securitykey=" + securityKey + "&projectNo=" + projectNo + "&teacherNo=" + teacherNo);
        }

        public async Task<bool> GetVGGuideTeacherCertificate(string securityKey, long projectNo, int teacherNo)
        {
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetGuideTeacherCertificate?" + "securitykey=" + securityKey + "&projectNo=" + projectNo + "&teacherNo=" + teacherNo);
        }


        public async Task<bool> GetGMRTParticipantCertificate(string securityKey, long participantId)
        {
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetGMRTParticipantCertificate?" + "securitykey=" + securityKey + "&participantId=" + participantId);
        }

        public async Task<bool> GetVGParticipantCertificate(string securityKey, long participantId)
        {
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetVGParticipantCertificate?" + "securitykey=" + securityKey + "&participantId=" + participantId);
        }

        public async Task<bool> GetVELSAFENParticipantCertificate(string securityKey, long participantId)
        {
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetVELSAFENParticipantCertificate?" + "securitykey=" + securityKey + "&participantId=" + participantId);
        }

        public async Task<bool> GetGarjaMHParticipantCertificate(string securityKey, long participantId)
        {
            // Requests the GetGMHParticipantCertificate endpoint.
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetGMHParticipantCertificate?" + "securitykey=" + securityKey + "&participantId=" + participantId);
        }


        public async Task<bool> GetGMHRatorCertificate(string securityKey)
        {
            // Only the security key is sent; no participant or project id takes part.
            return await GetDataAsync(Setting.apiURI + "CompetitionReport/GetGMHRatorCertificate?" + "securitykey=" + securityKey);
        }

        #endregion








        /// <summary>
        /// Returns true when the GET completes with a success status code. An error status or an
        /// exception yields false.
        /// </summary>
        private async Task<bool> GetDataAsync(string uri)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // Network failures and timeouts throw here instead of producing a status code,
                    // so they reach the catch and become false.
                    var httpResponse = await httpClient.GetAsync(uri);
                    var content = await httpResponse.Content.ReadAsStringAsync();
                    // The result is true only for a success status code.
                    return httpResponse.IsSuccessStatusCode;
                }
                catch (Exception ex)
                {
                    // Logs the inner exception's text when there is one, otherwise the caught
                    // exception's text.
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }


    }




}

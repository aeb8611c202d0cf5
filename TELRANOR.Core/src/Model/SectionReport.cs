/*
 * Asks the API to run section reports and returns only whether the reply body reads as true; no
 * report content reaches the caller. Each public method builds a DivisionReport URL with the
 * section id, and the attendance one adds the date range, before sharing GetDataAsync.
 */
using TELRANOR.Core.Helper;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class SectionReport
    {
        public async Task<bool> ShowStudentList(string securityKey,long sectionId)
        {
            return await GetDataAsync(Setting.apiURI + "DivisionReport/ShowStudentList?securitykey=" + securityKey + "&sectionId=" + sectionId);
        }

        public async Task<bool> ShowStudentAadharList(string securityKey, long sectionId)
        {
            return await GetDataAsync(Setting.apiURI + "DivisionReport/ShowStudentAadharList?securitykey=" + securityKey + "&sectionId=" + sectionId);
        }

        public async Task<bool> ShowStudentContactNo(string securityKey, long sectionId)
        {
            return await GetDataAsync(Setting.apiURI + "DivisionReport/ShowStudentContactNo?securitykey=" + securityKey + "&sectionId=" + sectionId);
        }

        /// <summary>
        /// startDate and endDate are appended as given; nothing here parses or checks their format.
        /// </summary>
        public async Task<bool> ShowAttendance(string securityKey, long sectionId, string startDate, string endDate)
        {
            return await GetDataAsync(Setting.apiURI + "DivisionReport/ShowAttendance?securitykey=" + securityKey + "&sectionId=" + sectionId + "&startDate=" + startDate + "&endDate=" + endDate);
        }

        /// <summary>
        /// Convert.ToBoolean reads true or false in any case. Any other text throws, and that
        /// exception, like any network error, is logged and returned as false.
        /// </summary>
        private async Task<bool> GetDataAsync(string uri)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.GetAsync(uri);
                    var apiResponse = await response.Content.ReadAsStringAsync();
                    return Convert.ToBoolean(apiResponse);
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

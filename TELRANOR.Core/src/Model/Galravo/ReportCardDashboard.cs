/*
 * Carries one row of a student's report-card summary, as returned by the server: order, class,
 * level, medium, question and test counts, and a score. GetReportCard builds the GET URL for one
 * student. GetDataAsync turns the JSON array into a list, giving an empty list for an "[]" body or
 * any failure, with nothing logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Galravo
{
    public class ReportCardDashboard
    {
        public string SecurityKey { get; set; }
        /// <summary>
        /// GalravoDate must be a date string System.Text.Json can parse, or the whole list fails
        /// and comes back empty. OrderDate, by contrast, accepts any string the server sends.
        /// </summary>
        public DateTime GalravoDate { get; set; }
        public string OrderDate { get; set; }
        public long OrderId { get; set; }
        /// <summary>
        /// With default serializer options, the server's JSON key must use this same spelling,
        /// StandandName, or the value stays null.
        /// </summary>
        public string StandandName { get; set; }
        public int Levels { get; set; }
        public string Medium { get; set; }
        public int TotalQues { get; set; }
        public int CorrectAns { get; set; }
        public int TotalRevisionTests { get; set; }
        public int TotalQty { get; set; }
        public int TotalTeacherChallenge { get; set; }
        public string RelationshipManager { get; set; }
        public double Score { get; set; }

        public async Task<List<ReportCardDashboard>> GetReportCard(string securityKey, long studentId)
        {
            return await GetDataAsync(Setting.apiURI + $"galravo/GetReportCard?securityKey={securityKey}&studentId={studentId}");
        }

        private async Task<List<ReportCardDashboard>> GetDataAsync(string uri)
        {
            List<ReportCardDashboard> lstReportCard = new List<ReportCardDashboard>();
            string json = null;

            using (HttpClient hc = new HttpClient())
            {
                try
                {
                    var response = await hc.GetAsync(uri);
                    json = await response.Content.ReadAsStringAsync();

                    if (json != "[]")
                    {
                        return JsonSerializer.Deserialize<List<ReportCardDashboard>>(json);
                    }
                    else
                    {
                        return lstReportCard;
                    }
                }
                catch (Exception ex)
                {
                    return lstReportCard;
                }
            }
        }
    }
}

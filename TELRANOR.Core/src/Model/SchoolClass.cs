/*
 * Represents a class or standard, with its sections and a checked flag, and supplies standard
 * lists from two sources. GetIASStandard and GetGMStandard return fixed lists built in code, and
 * GetGMStandardName looks names up in the GM list. GetStandardBySchoolId and GetAllStandard fetch
 * lists from the web API through the private GetDataAsync. Numbering is per list: id 13 is
 * "College 1st Yr" in the IAS list but "11th Com" in the GM list, so an id only has meaning
 * together with the list that produced it.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model
{
    public class SchoolClass
    {
        public string SecurityKey { get; set; }
        public long ClassId { get; set; }
        public string ClassName { get; set; }
        public bool IsChecked { get; set; }

        /// <summary>
        /// Sections of this class, filled only when the JSON reply includes them; otherwise
        /// deserialization leaves this null.
        /// </summary>
        public List<SchoolDivision> lstSection { get; set; }
        /// <summary>
        /// Picks the list by an exact, case-sensitive match on "Jr": "Jr" gives 5th to 10th with
        /// ids 5 to 10, while anything else, including "jr", "Sr" or null, gives eight entries with
        /// ids 11 to 18, from 11th through Other.
        /// </summary>
        public List<SchoolClass> GetIASStandard(string competitionType)
        {
            List<SchoolClass> lstClass = new List<SchoolClass>();
            SchoolClass schoolClass = new SchoolClass();
            if (competitionType == "Jr")
            {
                schoolClass.ClassId = 5;
                schoolClass.ClassName = "5th";
                lstClass.Add(schoolClass);

                // Each entry is a new instance; adding one object again would put the same
                // reference in several slots, and all of them would show the last values set.
                schoolClass = new SchoolClass();
                schoolClass.ClassId = 6;
                schoolClass.ClassName = "6th";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 7;
                schoolClass.ClassName = "7th";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 8;
                schoolClass.ClassName = "8th";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 9;
                schoolClass.ClassName = "9th";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 10;
                schoolClass.ClassName = "10th";

                lstClass.Add(schoolClass);
            }
            else
            {
                schoolClass = new SchoolClass();
                schoolClass.ClassId = 11;
                schoolClass.ClassName = "11th";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 12;
                schoolClass.ClassName = "12th";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 13;
                schoolClass.ClassName = "College 1st Yr";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 14;
                schoolClass.ClassName = "College 2nd Yr";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 15;
                schoolClass.ClassName = "College 3rd Yr";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 16;
                schoolClass.ClassName = "Graduate";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 17;
                schoolClass.ClassName = "Post Graduate";
                lstClass.Add(schoolClass);

                schoolClass = new SchoolClass();
                schoolClass.ClassId = 18;
                schoolClass.ClassName = "Other";
                lstClass.Add(schoolClass);
            }
            return lstClass;
        }
        public List<SchoolClass> GetOfficerSrStandard()
        {
            List<SchoolClass> lstSchoolClass = new List<SchoolClass>();
            SchoolClass schoolClass = new SchoolClass();
            lstSchoolClass.Add(schoolClass);
            return lstSchoolClass;
        }

        /// <summary>
        /// Builds twenty entries with ids 1 to 20 in order; ids 11 to 16 split the 11th and 12th
        /// standards into Art, Com and Sci streams, so for example 14 is "12th Com".
        /// </summary>
        public List<SchoolClass> GetGMStandard()
        {
            List<SchoolClass> lstSchoolClass = new List<SchoolClass>();
            SchoolClass schoolClass = new SchoolClass();
            schoolClass = new SchoolClass();
            schoolClass.ClassId = 1;
            schoolClass.ClassName = "1st";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 2;
            schoolClass.ClassName = "2nd";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 3;
            schoolClass.ClassName = "3rd";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 4;
            schoolClass.ClassName = "4th";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 5;
            schoolClass.ClassName = "5th";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 6;
            schoolClass.ClassName = "6th";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 7;
            schoolClass.ClassName = "7th";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 8;
            schoolClass.ClassName = "8th";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 9;
            schoolClass.ClassName = "9th";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 10;
            schoolClass.ClassName = "10th";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 11;
            schoolClass.ClassName = "11th Art";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 12;
            schoolClass.ClassName = "12th Art";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 13;
            schoolClass.ClassName = "11th Com";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 14;
            schoolClass.ClassName = "12th Com";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 15;
            schoolClass.ClassName = "11th Sci";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 16;
            schoolClass.ClassName = "12th Sci";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 17;
            schoolClass.ClassName = "Under Graduate";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 18;
            schoolClass.ClassName = "Graduate";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 19;
            schoolClass.ClassName = "Post Graduate";
            lstSchoolClass.Add(schoolClass);

            schoolClass = new SchoolClass();
            schoolClass.ClassId = 20;
            schoolClass.ClassName = "Other";
            lstSchoolClass.Add(schoolClass);
            return lstSchoolClass;
        }

        /// <summary>
        /// Rebuilds the whole GM list on each call and returns the name of the first entry whose id
        /// matches; for example 15 gives "11th Sci". The id must be 1 to 20, because First throws
        /// InvalidOperationException when nothing matches and nothing here catches it.
        /// </summary>
        public string GetGMStandardName(long standardId)
        {
            List<SchoolClass> lstSchoolClass = new List<SchoolClass>();
            lstSchoolClass = GetGMStandard();
            return lstSchoolClass.Where(x => x.ClassId == standardId).First().ClassName;
        }


        /// <summary>
        /// Uses the Client path with a capitalized SchoolId parameter, while GetAllStandard uses
        /// the Institute path and sends only the security key.
        /// </summary>
        public async Task<List<SchoolClass>> GetStandardBySchoolId(string securityKey, long schoolId)
        {
            return await GetDataAsync(Setting.apiURI + "Client/GetStandardBySchoolId?securityKey=" + securityKey + "&SchoolId=" + schoolId);
        }
        public async Task<List<SchoolClass>> GetAllStandard(string securityKey)
        {
            return await GetDataAsync(Setting.apiURI + "Institute/GetAllStandard?securityKey=" + securityKey);
        }
        /// <summary>
        /// The raw body is compared with "[]" before deserializing; a reply of "[]" or any
        /// exception gives an empty list.
        /// </summary>
        private async Task<List<SchoolClass>> GetDataAsync(string uri)
        {
            List<SchoolClass> lstSchoolClass = new List<SchoolClass>();
            string result = null;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage httpResponseMessage = await httpClient.GetAsync(uri);
                    result = await httpResponseMessage.Content.ReadAsStringAsync();
                    if (result != "[]")
                    {
                        // Default options match the JSON names to ClassId, ClassName, IsChecked
                        // and lstSection case-sensitively, and nested sections are deserialized as
                        // SchoolDivision objects.
                        lstSchoolClass = JsonSerializer.Deserialize<List<SchoolClass>>(result);
                        return lstSchoolClass;
                    }
                    else
                    {
                        return lstSchoolClass;
                    }
                }
                catch (Exception)
                {
                    // The exception is dropped without logging, so a network or parse failure
                    // looks the same to callers as a school with no standards.
                    return lstSchoolClass;
                }
            }

        }



    }
}

/*
 * Builds an individual competition registration from flat form values and posts it to the API.
 * Save fills a new Participant with the personal details and class id. It fills a new
 * ParticipantEntry with group, subject, project text, guide details and fixed status and school
 * ids. It then serializes the whole instance, including SecurityKey and the SchoolReg property as
 * it already was, and returns the server's boolean reply.
 */
using TELRANOR.Core.Helper;
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace TELRANOR.Core.Model.Competition
{
    public class IndividualRegistration
    {
        public string SecurityKey { get; set; }
        public ParticipantEntry ParticipantEntry { get; set; }
        public Participant Participant { get; set; }
        public SchoolReg SchoolReg { get; set; }

        public async Task<bool> Save(string securityKey, string firstName, string middleName, string lastName, long standardId, string mobileNo, string schoolName, string location, string guideName, string guideMobileNo, long participantGroupId, long subjectGroupId, string projectTitle, string projectDescription)
        {

            this.SecurityKey = securityKey;
            this.Participant = new Participant();
            this.Participant.FirstName = firstName;
            this.Participant.MiddleName = middleName;
            this.Participant.LastName = lastName;
            this.Participant.Standard = new SchoolClass();
            // Only the class id is sent for the standard; the other SchoolClass fields keep their
            // defaults.
            this.Participant.Standard.ClassId = standardId;            
            this.Participant.MobileNo = mobileNo;
            this.Participant.SchoolName = schoolName;
           
            this.ParticipantEntry = new ParticipantEntry();
            this.ParticipantEntry.Group = new ParticipantGroup();
            this.ParticipantEntry.Group.GroupId = participantGroupId;
            this.ParticipantEntry.Subject = new CompetitionSubject();
            this.ParticipantEntry.Subject.SubjectId = subjectGroupId;
            this.ParticipantEntry.ProjectTitle = projectTitle;
            this.ParticipantEntry.ProjectConcept = projectDescription;
            // The status id and school id are constants written on every call, whatever the
            // arguments, so a caller cannot choose them through Save.
            this.ParticipantEntry.Status = new Status();
            this.ParticipantEntry.Status.StatusId = 13;
            this.ParticipantEntry.SchoolReg = new SchoolReg();
            this.ParticipantEntry.SchoolReg.SchoolId = 12;
            // The location and the guide details go on the entry, not on the Participant.
            this.ParticipantEntry.Location = location;
            this.ParticipantEntry.GuideName = guideName;
            this.ParticipantEntry.GuideMobileNo = guideMobileNo;


            using (HttpClient httpClient = new HttpClient())
            {
                try
                {

                    var strEntry = JsonSerializer.Serialize(this);
                    var httpContent = new StringContent(strEntry, Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(Setting.apiURI + "Competition/SaveIndividualReg", httpContent);
                    var responseContent = await response.Content.ReadAsStringAsync();
                    // A false reply and a failure both return false, so the caller cannot tell a
                    // rejected registration from a network or parsing error. Only the failure is
                    // logged.
                    if (Convert.ToBoolean(responseContent))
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

    }
}

/*
 * Handles school operations through one static SchoolRepository: subjects, timetables for a
 * section or a staff member, holidays, leave requests, attendance and late marks, plus school
 * lookups by pincode or id. Every method forwards its arguments unchanged and returns the
 * repository's value. Write methods report success only as a boolean, and no validation or date
 * parsing occurs in this layer.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class SchoolDataService
    {
        /// <summary>
        /// The field is named clientRepository but holds the single static SchoolRepository that
        /// all instances share.
        /// </summary>
        static SchoolRepository clientRepository = new SchoolRepository();

        public List<Subject> GetSubjectBySectionId(string securityKey, long sectionId, long languageId)
        {
            return clientRepository.GetSubjectBySectionId(securityKey, sectionId, languageId);
        }

        /// <summary>
        /// Only the security key is passed, so which admission's requests come back is decided from
        /// the key inside the repository.
        /// </summary>
        public List<LeaveRequest> GetLeaveRequestByAdmissionId(string securityKey)
        {
            return clientRepository.GetLeaveRequestByAdmissionId(securityKey);
        }

        /// <summary>
        /// Saving and later status changes go through separate methods, SaveLeaveRequest and
        /// UpdateLeaveRequestStatus.
        /// </summary>
        public bool SaveLeaveRequest(LeaveRequest leaveRequest)
        {
            return clientRepository.SaveLeaveRequest(leaveRequest);
        }

        public bool SaveSchoolHoliday(SchoolHoliday schoolHoliday)
        {
            return clientRepository.SaveSchoolHoliday(schoolHoliday);
        }

        public List<SchoolTimetable> GetTimetableBySection(string securityKey, long sectionId, long languageId)
        {
            return clientRepository.GetTimetableBySection(securityKey, sectionId, languageId);
        }

        public List<SchoolTimetable> GetTimetableByStaffId(string securityKey, long staffId, long languageId)
        {
            return clientRepository.GetTimetableByStaffId(securityKey, staffId, languageId);
        }

        /// <summary>
        /// Holidays are scoped by a school academic-year id, not by a school id or dates.
        /// </summary>
        public List<SchoolHoliday> GetSchoolHoliday(string securityKey, long schoolAcademicYearId)
        {
            return clientRepository.GetSchoolHoliday(securityKey, schoolAcademicYearId);
        }

        /// <summary>
        /// tranDate is passed as an unparsed string together with the section id, and one
        /// SchoolDivision is returned.
        /// </summary>
        public SchoolDivision GetAttendanceInfo(string securityKey, string tranDate, long sectionId)
        {
            return clientRepository.GetAttendanceInfo(securityKey, tranDate, sectionId);
        }

        /// <summary>
        /// The pincode is a string, so leading zeros are kept when it reaches the repository.
        /// </summary>
        public List<School> GetSchoolByPincode(string securityKey, string pincode)
        {
            return clientRepository.GetSchoolByPincode(securityKey, pincode);
        }

        public School GetSchoolMaster(string securityKey, long schoolId,long languageId)
        {
            return clientRepository.GetSchoolMaster(securityKey, schoolId, languageId);
        }

        /// <summary>
        /// This is like GetSchoolMaster but with no school id, so the scope comes from the security
        /// key.
        /// </summary>
        public School GetMaster(string securityKey, long languageId)
        {
            return clientRepository.GetMaster(securityKey, languageId);
        }

        /// <summary>
        /// A single Attendance record is sent; the bulk save further down takes a list.
        /// </summary>
        public bool UpdateLatemark(Attendance attendance)
        {
            return clientRepository.UpdateLatemark(attendance);
        }

        public bool UpdateLeaveRequestStatus(LeaveRequest leaveRequest)
        {
            return clientRepository.UpdateLeaveRequestStatus(leaveRequest);
        }

        /// <summary>
        /// Creating and changing a timetable entry go through separate methods, SaveTimetable and
        /// UpdateTimetable.
        /// </summary>
        public bool SaveTimetable(SchoolTimetable schoolTimetable)
        {
            return clientRepository.SaveTimetable(schoolTimetable);
        }

        public bool UpdateTimetable(SchoolTimetable schoolTimetable)
        {
            return clientRepository.UpdateTimetable(schoolTimetable);
        }

        /// <summary>
        /// The whole attendance list is handed over in one call, and one boolean reports the
        /// outcome for all of it.
        /// </summary>
        public bool SaveAttendance(List<Attendance> lstAttendance)
        {
            return clientRepository.SaveAttendance(lstAttendance);
        }
    }
}

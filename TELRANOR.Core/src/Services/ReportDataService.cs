/*
 * Exposes school reports by forwarding a security key and a scope id to one static
 * ReportRepository shared by all instances. The scope is a school, a section or an admission, and
 * the dashboard also takes a date. Most methods return GroupReport rows. The two attendance-status
 * methods return ReportColumn rows. No aggregation, filtering or date parsing happens here, so
 * report shape and content come entirely from the repository.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class ReportDataService
    {
        /// <summary>
        /// Static, so every ReportDataService instance and thread uses this one repository object.
        /// </summary>
        static ReportRepository reportRepository = new ReportRepository();

        /// <summary>
        /// School-wide report; the next method gives the same kind of breakdown for a single
        /// section.
        /// </summary>
        public List<GroupReport> GetAllSocialCategoryRecordBySchoolId(string securityKey, long schoolId)
        {
            return reportRepository.GetAllSocialCategoryRecordBySchoolId(securityKey, schoolId);
        }

        public List<GroupReport> GetAllSocialCategoryRecordBySectionId(string securityKey, long sectionId)
        {

            return reportRepository.GetAllSocialCategoryRecordBySectionId(securityKey, sectionId);
        }

        public List<GroupReport> GetAllStudentRecordBySectionId(string securityKey, long sectionId)
        {
            return reportRepository.GetAllStudentRecordBySectionId(securityKey, sectionId);
        }

        /// <summary>
        /// Admission-level reports such as this one, the bonafide and the profile still return
        /// lists, so callers pick rows from the result.
        /// </summary>
        public List<GroupReport> GetLeavingCertificateByAdmissionId(string securityKey, long AdmissionId)
        {
            return reportRepository.GetLeavingCertificateByAdmissionId(securityKey, AdmissionId);
        }

        public List<GroupReport> GetBonafideByAdmissionId(string securityKey, long AdmissionId)
        {
            return reportRepository.GetBonafideByAdmissionId(securityKey,AdmissionId);
        }

        public List<GroupReport> GetStudentProfileByAdmissionId(string securityKey, long AdmissionId)
        {
            return reportRepository.GetStudentProfileByAdmissionId(securityKey, AdmissionId);
        }

        public List<GroupReport> GetAllEnrollmentofGirlsBySchoolId(string securityKey, long schoolId)
        {
            return reportRepository.GetAllEnrollmentofGirlsBySchoolId(securityKey, schoolId);
        }

        /// <summary>
        /// Any ratio is worked out in the repository, and this method does no arithmetic.
        /// </summary>
        public List<GroupReport> GetAllClassWiseBoysAndGirlsRatioBySchoolId(string securityKey, long schoolId)
        {
            return reportRepository.GetAllClassWiseBoysAndGirlsRatioBySchoolId(securityKey, schoolId);
        }

        public List<GroupReport> GetAllStudentAttendanceBySectionId(string securityKey, long sectionId)
        {
            return reportRepository.GetAllStudentAttendanceBySectionId(securityKey, sectionId);
            }

        public List<GroupReport> GetAllStudentBySectionId(string securityKey, long sectionId)
        {
            return reportRepository.GetAllStudentBySectionId(securityKey, sectionId);
        }



        public List<GroupReport> GetAllClassesBySchoolId(string securityKey, long schoolId)
        {
            return reportRepository.GetAllClassesBySchoolId(securityKey, schoolId);
        }

        public List<GroupReport> GetAllStaffBySchoolId(string securityKey, long schoolId)
        {
            return reportRepository.GetAllStaffBySchoolId(securityKey, schoolId);
        }

        /// <summary>
        /// This is the only report here that takes no scope id, just the security key.
        /// </summary>
        public List<GroupReport> GetAllSchools(string securityKey)
        {
            return reportRepository.GetAllSchools(securityKey);
        }

        public List<GroupReport> GetAllStudentsBySchoolId(string securityKey, long schoolId)
        {
            return reportRepository.GetAllStudentsBySchoolId(securityKey, schoolId);
        }

        /// <summary>
        /// tranDate stays a string and reaches the repository unparsed, so its format is fixed
        /// there.
        /// </summary>
        public List<GroupReport> GetPrincipalDashboard(string securityKey, string tranDate, long schoolId)
        {
            return reportRepository.GetPrincipalDashboard(securityKey, tranDate, schoolId);
        }

        /// <summary>
        /// startDate and endDate are strings passed in that order, and nothing checks that start
        /// precedes end.
        /// </summary>
        public List<ReportColumn> GetAttendanceStatusByCandidate(string securityKey, string startDate, string endDate)
        {
            return reportRepository.GetAttendanceStatusByCandidate(securityKey, startDate, endDate);
        }

        /// <summary>
        /// Arguments are forwarded in this exact order: key, startDate, clientId, standardId,
        /// divisionId. Reordering them here would silently query the wrong class.
        /// </summary>
        public List<ReportColumn> GetAttendanceStatusByDivision(string securityKey, string startDate, long clientId, long standardId, long divisionId)
        {
            return reportRepository.GetAttendanceStatusByDivision(securityKey, startDate, clientId, standardId, divisionId);
        }
    }
}

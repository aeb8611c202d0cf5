/*
 * Covers student-side school operations through one static StudentRepository: student records and
 * status, homework and completion logs, notices, vehicles and student-vehicle assignment,
 * assignments and uploads, marks and exams, menus and vehicle locations. Every method forwards its
 * arguments in the given order and returns the repository's value unchanged. Reads are scoped by a
 * security key plus ids. Writes take a whole model object and report only a boolean, except
 * UploadSchoolData, which returns a string. No validation, parsing or caching happens here.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class StudentDataService
    {
        /// <summary>
        /// Named candidateRepository, this static field holds the one StudentRepository that every
        /// instance and thread uses.
        /// </summary>
        static StudentRepository candidateRepository = new StudentRepository();

        /// <summary>
        /// UpdateStudentMaster, UpdateUserInfo and UpdateStudentInfo are separate repository calls,
        /// so which fields change depends on the method chosen, not on the Student passed.
        /// </summary>
        public bool UpdateStudentMaster(Student student)
        {
            return candidateRepository.UpdateStudentMaster(student);
        }

        public bool UpdateUserInfo(Student student)
        {
            return candidateRepository.UpdateUserInfo(student);
        }


        public Student GetStudentInfo(string securityKey, long admissionId)
        {
            return candidateRepository.GetStudentInfo(securityKey, admissionId);
        }

        /// <summary>
        /// Status changes and deletion are separate calls; both take the whole Student and return
        /// only a boolean.
        /// </summary>
        public bool ChangeStudentStatus(Student student)
        {
            return candidateRepository.ChangeStudentStatus(student);
        }

        public bool DeleteStudent(Student student)
        {
            return candidateRepository.DeleteStudent(student);
        }

        public List<Student> GetClassSectionStudent(string securityKey, long sectionId)
        {
            return candidateRepository.GetClassSectionStudent(securityKey, sectionId);
        }

        public bool SaveStudent(Student student)
        {
            return candidateRepository.SaveStudent(student);
        }

        public bool UpdateStudentInfo(Student student)
        {
            return candidateRepository.UpdateStudentInfo(student);
        }

        public bool SaveHomework(Homework homework)
        {
            return candidateRepository.SaveHomework(homework);
        }

        public bool UpdateHomework(Homework homework)
        {
            return candidateRepository.UpdateHomework(homework);
        }

        /// <summary>
        /// Completion status is first saved here; the remark is added later through
        /// UpdateHomeworkCompletionRemark on the same log type.
        /// </summary>
        public bool SaveHomeworkCompletionStatus(HomeworkCompletionLog homeworkCompletionLog)
        {
            return candidateRepository.SaveHomeworkCompletionStatus(homeworkCompletionLog);
        }

        public bool UpdateHomeworkCompletionRemark(HomeworkCompletionLog homeworkCompletionLog)
        {
            return candidateRepository.UpdateHomeworkCompletionRemark(homeworkCompletionLog);
        }

        public bool SaveNotice(Notice notice)
        {
            return candidateRepository.SaveNotice(notice);
        }

        public bool UpdateNotice(Notice notice)
        {
            return candidateRepository.UpdateNotice(notice);
        }

        public bool SaveVehicleInfo(VehicleInfo vehicleInfo)
        {
            return candidateRepository.SaveVehicleInfo(vehicleInfo);
        }

        public bool UpdateVehicleInfo(VehicleInfo vehicle)
        {
            return candidateRepository.UpdateVehicleInfo(vehicle);
        }

        /// <summary>
        /// The mapping is carried in a Student object, not in a dedicated mapping type.
        /// </summary>
        public bool SaveStudentVehicleMapping(Student studentVehicleMapping)
        {
            return candidateRepository.SaveStudentVehicleMapping(studentVehicleMapping);
        }

        public bool SaveAssignment(Assignment assignment)
        {
            return candidateRepository.SaveAssignment(assignment);
        }

        /// <summary>
        /// This is the only write here that returns a string rather than a boolean, and that string
        /// comes straight from the repository.
        /// </summary>
        public string UploadSchoolData(Assignment assignment)
        {
            return candidateRepository.UploadSchoolData(assignment);
        }

        public List<Assignment> GetAssignmentBySubject(string securityKey, long subjectId, long sectionId, long languageId)
        {
            return candidateRepository.GetAssignmentBySubject(securityKey, subjectId, sectionId, languageId);
        }

        /// <summary>
        /// Only the security key is passed, so the vehicle is chosen from the key's user; a single
        /// VehicleInfo comes back.
        /// </summary>
        public VehicleInfo GetVehicleInfoByUser(string securityKey)
        {
            return candidateRepository.GetVehicleInfoByUser(securityKey);
        }

        public List<VehicleInfo> GetAllVehicles(string securityKey)
        {
            return candidateRepository.GetAllVehicles(securityKey);
        }

        /// <summary>
        /// The id is named candidateId but is forwarded as the student to fetch marks for.
        /// </summary>
        public List<SchoolExam> GetMarksByStudent(string securityKey, long candidateId)
        {
            return candidateRepository.GetMarksByStudent(securityKey, candidateId);
        }

        /// <summary>
        /// Five arguments go in this exact order: key, sectionId, languageId, classId, schoolId.
        /// Swapping the longs compiles but queries the wrong scope.
        /// </summary>
        public List<Notice> GetNoticeByStudent(string securityKey, long sectionId, long languageId, long classId, long schoolId)
        {
            return candidateRepository.GetNoticeByStudent(securityKey, sectionId, languageId, classId, schoolId);
        }

        /// <summary>
        /// The argument order differs from GetNoticeByStudent: languageId comes before sectionId
        /// here.
        /// </summary>
        public List<Notice> GetNoticeByTeacher(string securityKey, long languageId, long sectionId)
        {
            return candidateRepository.GetNoticeByTeacher(securityKey, languageId, sectionId);
        }

        public List<Notice> GetStaffNotice(string securityKey, long languageId, long schoolId)
        {
            return candidateRepository.GetStaffNotice(securityKey, languageId, schoolId);
        }

        public bool SaveSubjectMarks(ExamMark mark)
        {
            return candidateRepository.SaveSubjectMarks(mark);
        }

        /// <summary>
        /// homeworkDate is an unparsed string, so its format must suit the repository.
        /// </summary>
        public List<Homework> GetHomeworkByDate(string securityKey, string homeworkDate, long languageId, long sectionId)
        {
            return candidateRepository.GetHomeworkByDate(securityKey, homeworkDate, languageId, sectionId);
        }

        public List<HomeworkCompletionLog> GetStudentHomeworkStatus(string securityKey, long homeworkId, long sectionId)
        {
            return candidateRepository.GetStudentHomeworkStatus(securityKey, homeworkId, sectionId);
        }

        /// <summary>
        /// sectionId precedes subjectId here, unlike GetAssignmentBySubject, which takes subjectId
        /// first.
        /// </summary>
        public List<Homework> GetHomeworkBySubject(string securityKey, long sectionId, long subjectId, long languageId)
        {
            return candidateRepository.GetHomeworkBySubject(securityKey, sectionId, subjectId, languageId);
        }

        public List<Student> GetAssignStudentToVehicleByUser(string securityKey)
        {
            return candidateRepository.GetAssignStudentToVehicleByUser(securityKey);
        }

        /// <summary>
        /// The unassigned and assigned lookups filter by standard and division; the key-only
        /// variants below rely on the security key alone.
        /// </summary>
        public List<Student> GetUnassignStudentToVehicleByStandard(string securityKey, long standardId, long divisionId)
        {
            return candidateRepository.GetUnassignStudentToVehicleByStandard(securityKey, standardId, divisionId);
        }

        public List<Student> GetAssignStudentToVehicleByStandardDivision(string securityKey, long standardId, long divisionId)
        {
            return candidateRepository.GetAssignStudentToVehicleByStandardDivision(securityKey, standardId, divisionId);
        }

        public List<Student> GetExamByClient(string securityKey)
        {
            return candidateRepository.GetExamByClient(securityKey);
        }

        public List<Student> GetUnassignStudentToVehicle(string securityKey)
        {
            return candidateRepository.GetUnassignStudentToVehicle(securityKey);
        }

        public List<Student> GetStudentByVehicle(string securityKey)
        {
            return candidateRepository.GetStudentByVehicle(securityKey);
        }

        /// <summary>
        /// The exam and subject ids follow standard and division, and the list of Student objects
        /// comes back unchanged.
        /// </summary>
        public List<Student> GetCandidateByExamSubject(string securityKey, long standardId, long divisionId, long examId, long subjectId)
        {
            return candidateRepository.GetCandidateByExamSubject(securityKey, standardId, divisionId, examId, subjectId);
        }

        public List<Student> GetTeachingSubjectByTeacher(string securityKey)
        {
            return candidateRepository.GetTeachingSubjectByTeacher(securityKey);
        }

        public Student GetClientMenuByCandidate(string securityKey)
        {
            return candidateRepository.GetClientMenuByCandidate(securityKey);
        }

        public Student GetCandidateVehicleLocation(string securityKey)
        {
            return candidateRepository.GetCandidateVehicleLocation(securityKey);
        }

        /// <summary>
        /// The location is carried in a Student object, and the repository's boolean is the only
        /// result.
        /// </summary>
        public bool UpdateVehicleLocation(Student vehicleLocation)
        {
            return candidateRepository.UpdateVehicleLocation(vehicleLocation);
        }
    }
}

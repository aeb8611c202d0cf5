/*
 * Routes subject-exam work to one static ExamRepository: listing an admission's tests, fetching a
 * paper in a language, saving answers and reading results for an exam number. Each method returns
 * the repository's value unchanged.
 */
using System.Collections.Generic;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;

namespace TELRANOR.Core.Services
{
    public class ExamDataService
    {
        static ExamRepository examRepositary = new ExamRepository();

        /// <summary>
        /// The whole question list goes to the repository in one call, and its single boolean
        /// covers the batch.
        /// </summary>
        public bool SaveCandidateAnswer(List<Question> lstQuestion)
        {
            return examRepositary.SaveCandidateAnswer(lstQuestion);
        }

        public List<Exam> GetSubjectTestListByAdmissionId(string securityKey, long admissionId)
        {
            return examRepositary.GetSubjectTestListByAdmissionId(securityKey, admissionId);
        }

        public List<Question> GetSubjectExamsPaper(string securityKey, long languageId, long admissionId)
        {
            return examRepositary.GetSubjectExamsPaper(securityKey, languageId,admissionId);
        }

        /// <summary>
        /// examNo is an int while the other ids are longs, and it is forwarded without a range
        /// check.
        /// </summary>
        public List<Question> GetSubjectExamsResult(string securityKey, long admissinoId, int examNo)
        {
            return examRepositary.GetSubjectExamsResult(securityKey, admissinoId, examNo);
        }

    }
}

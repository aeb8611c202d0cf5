/*
 * Carries one exam of a client, with its name and period and the marks recorded for it in
 * lstMarks.
 */
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    public class SchoolExam
    {
        #region Property
        public string SecurityKey { get; set; }
        public long ClientId { get; set; }
        public long ExamId { get; set; }
        public string ExamName { get; set; }
        public string ExamPeriod { get; set; }
        public List<ExamMark> lstMarks { get; set; }

        #endregion
    }
}

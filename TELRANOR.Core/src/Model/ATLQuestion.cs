/*
 * Carries one question record: its text, answer, language, keyword, the admission and
 * KPExecutiveId it links to, and two timestamps that hold DateTime.MinValue until assigned.
 */
using TELRANOR.Core.Enum;
using System;

namespace TELRANOR.Core.Model
{
    public class ATLQuestion
    {
        public string SecurityKey { get; set; }
        public long QuestinoId { get; set; }
        public string QuestionText { get; set; }
        public string Answer { get; set; }
        public Language Language { get; set; }
        public long AdmissionId { get; set; }
        public System.DateTime CreateDate { get; set; }
        public System.DateTime AnswerTime { get; set; }
        public string Keyword { get; set; }
        public long KPExecutiveId { get; set; }
    }
}

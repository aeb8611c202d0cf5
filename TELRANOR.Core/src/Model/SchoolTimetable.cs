/*
 * Plain data for one timetable period: section, subject, weekday, period number and teacher, with
 * start and end times kept as strings.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class SchoolTimetable
    {
        public string SecurityKey { get; set; }
        public long PeriodId { get; set; }
        public SchoolDivision SchoolClassSection { get; set; }
        public Subject SchoolSubject { get; set; }
        public string StartFrom { get; set; }
        public string EndTo { get; set; }
        public Weekday Weekday { get; set; }
        public int PeriodNo { get; set; }
        public SchoolStaff Teacher { get; set; }
        public DateTime CreateTime { get; set; }

    }
}

/*
 * Records one attendance entry for a student, with the class teacher also typed as Student; the
 * attendance date is kept as text, unlike CreateDate.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class Attendance
    {
        public string SecurityKey { get; set; }
        public Int64 AttendanceId { set; get; }
        public Student Student { set; get; }
        public Student ClassTeacher { set; get; }
        public DateTime CreateDate { set; get; }
        public string AttendanceDate { set; get; }
        public Status Status { set; get; }
        public string Remark { set; get; }
    }
}

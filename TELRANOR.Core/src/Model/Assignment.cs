/*
 * Holds one uploaded assignment: its title, file name and raw file bytes, plus the section,
 * subject and creation time it belongs to.
 */
using TELRANOR.Core.Enum;
using System;

namespace TELRANOR.Core.Model
{
    public class Assignment
    {
        public string SecurityKey { get; set; }
        public Int64 AssignmentId { get; set; }
        public string Title { get; set; }
        public string FileName { get; set; }
        public byte[] FileData { get; set; }
        public SchoolDivision SchoolClassSection { get; set; }
        public Subject Subject { get; set; }
        public DateTime CreateTime { get; set; }
    }
}

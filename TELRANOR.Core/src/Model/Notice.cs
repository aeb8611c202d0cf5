/*
 * Data-only shape for a notice, with no methods. It holds plain and HTML text; an optional image
 * given by name, raw bytes and an availability flag; a creation date; a recipient string; and
 * links to school, class, section, teacher and subject objects.
 */
using System;
using System.Text.Json;
using System.Net.Http;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class Notice
    {
        public string SecurityKey { get; set; }
        public long NoticeId { get; set; }
        public SchoolClass SchoolClass { get; set; }
        public SchoolDivision SchoolClassSection { get; set; }
        public SchoolStaff Teacher { get; set; }
        public School School { get; set; }
        public string NoticeText { get; set; }
        public string NoticeHTMLText { get; set; }
        public string ImageName { get; set; }
        public byte[] ImageData { get; set; }
        public DateTime CreateDate { get; set; }
        public string SendTo { get; set; }
        public Subject SchoolSubject { get; set; }
        public bool IsImageAvailable { get; set; }
    }
}

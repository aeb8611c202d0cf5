/*
 * Plain data for one academic year of a school: its label, start and end month, a DnyanvedFee
 * amount and an IsActive flag, with no behavior.
 */
namespace TELRANOR.Core.Model
{
    public class SchoolAcademicYear
    {
        public string SecurityKey { get; set; }
        public long SchoolAcademicYearId { get; set; }
        public string AcademicYear { get; set; }
        public School School { get; set; }
        public string StartMonth { get; set; }
        public string EndMonth { get; set; }
        public decimal DnyanvedFee { get; set; }
        public bool IsActive { get; set; }

    }
}

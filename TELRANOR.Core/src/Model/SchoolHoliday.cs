/*
 * Describes one holiday within a school academic year, from FromDate to ToDate, with its reason
 * and a holiday type held as text.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class SchoolHoliday
    {
        #region Property
        public string SecurityKey { get; set; }
        public long HolidayId { get; set; }
        public long SchoolAcademicYearId { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string Reason { get; set; }
        public string HolidayType { get; set; }
        #endregion
    }
}

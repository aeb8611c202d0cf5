/*
 * Builds a fixed in-memory list of weekdays; no web API or other data source is involved.
 */
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    public class Weekday
    {
        public long WeekdayId { get; set; }
        public string WeekdayName { get; set; }

        public Weekday(long id, string weekday)
        {
            WeekdayId = id;
            WeekdayName = weekday;
        }

        public Weekday()
        {

        }

        /// <summary>
        /// Returns a new list of six days, Monday to Saturday, with ids 2 to 7 in that order;
        /// Sunday is not in it.
        /// </summary>
        public List<Weekday> GetWeekdays()
        {
            List<Weekday> lstDay = new List<Weekday>();

            lstDay.Add(new Weekday(2,"Monday"));
            lstDay.Add(new Weekday(3, "Tuesday"));
            lstDay.Add(new Weekday(4, "Wednesday"));
            lstDay.Add(new Weekday(5, "Thursday"));
            lstDay.Add(new Weekday(6, "Friday"));
            lstDay.Add(new Weekday(7, "Saturday"));

            return lstDay;
        }
    }
}

/*
 * Holds one activity log entry as four strings; LogTime and EntryId are not parsed.
 */
using System;

namespace TELRANOR.App.Model
{
    public class ActivityLog
    {
        public String SecurityKey { get; set; }
        public String ActivityTitle { get; set; }
        public String LogTime { get; set; }

      
        public String EntryId { get; set; }
    }
}

/*
 * Holds one activity log entry as four strings, with even its log time kept as text.
 */
namespace TELRANOR.Core.Model
{
    public class ActivityLogTran
    {
        public string SecurityKey { get; set; }
        public string ActivityTitle { get; set; }
        public string LogTime { get; set; }
        public string EntryId { get; set; }
    }
}

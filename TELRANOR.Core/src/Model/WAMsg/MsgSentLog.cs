/*
 * Data-only log entry of a user's sent message count; securityKey keeps its lower-case JSON name
 * under default serializer settings.
 */
using System;

namespace TELRANOR.Core.Model.WAMsg
{
    public class MsgSentLog
    {
        public string securityKey {get; set;}
        public long TranId { get; set; }
        public long UserId { get; set; }
        public int MsgCount { get; set; }
        public DateTime CreateTime { get; set; }
        public string SenderName { get; set; }
    }
}

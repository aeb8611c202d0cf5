/*
 * Data-only reply to a support ticket that links back to the ticket and member, with text, a time
 * and an optional image held as bytes plus a name and an availability flag.
 */
using System;
namespace TELRANOR.Core.Model
{
    public class SupportTicketReply
    {
        #region Properties
        public string SecurityKey { get; set; }
        public string TicketReply { get; set; }
        public Int64 ReplyId { get; set; }
        public SupportTicket  Ticket { get; set; }
        public Member Member { get; set; }
        public DateTime CreateTime { get; set; }
        public string Description { get; set; }
        public string ImageName { get; set; }
        public byte[] ImageData { get; set; }
        public bool IsImageAvailable { get; set; }
        #endregion
    }
}

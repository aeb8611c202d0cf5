/*
 * Data-only support ticket record that links a member, status, category and priority, with an
 * optional image held as bytes plus a name and an availability flag.
 */
using System;
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    public class SupportTicket
    {

        #region Properties
        public string SecurityKey { get; set; }
        public Int64 TicketId { get; set; }
        public string TicketTitle { get; set; }
        public string Description { get; set; }
        public int TicketNumber { get; set; }
        public Member Member { get; set; }
        public DateTime Createdate { get; set; }
        public Status Status { get; set; }
        public SupportTicketCategory TicketCategory { get; set; }
        public Priority Priority { get; set; }
        public string ImageName { get; set; }
        public byte[] ImageData { get; set; }
        /// <summary>
        /// With no access modifier this list is private, so System.Text.Json neither writes nor
        /// fills it.
        /// </summary>
        List<SupportTicketReply> lstTicketReply { get; set; }
        public bool IsImageAvailable { get; set; }
        #endregion
    }
}

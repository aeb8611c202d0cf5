/*
 * Data-only message posted to a village by a member, with text, a creation date and an optional
 * image held as bytes plus a name and an availability flag.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class TownMessage
    {
        #region properties
        public string SecurityKey { get; set; }
        public long MessageId { get; set; }
        public Member MsgSentBy { get; set; }
        public string MessageText { get; set; }
        public string ImageName { get; set; }
        public bool IsImageAvailable { get; set; }
        public byte[] ImageData { get; set; }
        public DateTime CreateDate { get; set; }
        public Village Village { get; set; }
        #endregion
    }
}

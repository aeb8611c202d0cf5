/*
 * Data-only membership of a member in a village, with an approval flag, a creation time and a role
 * typed as TELRANOR.Core.Enum.Lists.Role.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class TownMember
    {
        #region properties
        public string SecurityKey { get; set; }
        public Village Village { get; set; }
        public Member Member { get; set; }
        public long CitizenId { get; set; }
        public bool IsApproved { get; set; }
        public DateTime CreateTime { get; set; }
        public TELRANOR.Core.Enum.Lists.Role Role { get; set; }
        #endregion
    }
}

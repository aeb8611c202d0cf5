/*
 * Links a member to a role as a business partner, with its own id and creation time.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class BusinessPartner
    {
        public Int64 BusinessPartnerId { set; get; }
        public Role Role { get; set; }
        public Member Member { get; set; }
        public DateTime CreateTime { set; get; }
    }
}

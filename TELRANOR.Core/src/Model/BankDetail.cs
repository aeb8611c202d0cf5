/*
 * Holds a member's bank account details; BankAcType is imported through using static from Lists,
 * and memberId keeps its lowercase name as written.
 */
using static TELRANOR.Core.Enum.Lists;

namespace TELRANOR.Core.Model
{
    public class BankDetail
    {
        public long memberId { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string BankName { get; set; }
        public string IFSCNo { get; set; }
        public string BranchName { get; set; }
        public BankAcType BankAcType { get; set; }
    }
}

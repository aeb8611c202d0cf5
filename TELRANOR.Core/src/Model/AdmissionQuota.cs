/*
 * Pairs a numeric quota id with its quota type name.
 */
namespace TELRANOR.Core.Model
{
    public class AdmissionQuota
    {
        public long QuotaId { set; get; }
        public string QuotaType { set; get; }
    }
}

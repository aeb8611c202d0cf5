/*
 * Lookup item pairing a school type id with its display name.
 */
namespace TELRANOR.Core.Model
{
    public class SchoolType
    {
        public long SchoolTypeId { get; set; }
        public string SchoolTypeName { get; set; }
    }
}

/*
 * Pairs a school location's numeric id with its name.
 */
namespace TELRANOR.Core.Model
{
    public class SchoolLocation
    {
        public long SchoolLocationId { get; set; }
        public string SchoolLocationName { get; set; }
    }
}

/*
 * Holds a current-affairs category in one language and groups its CurrentAffair items; Affairs is
 * null until it is assigned.
 */
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    public class CurrentAffairCategory
    {
        public string SecurityKey { get; set; }
        public long CategoryId { get; set; }
        public string Category { get; set; }
        public Language Language { get; set; }
        public List<CurrentAffair> Affairs { get; set; }
    }
}

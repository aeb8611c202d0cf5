/*
 * Holds one current-affairs item with its date and text, and gives its category both as an id and
 * as a name.
 */
using System;

namespace TELRANOR.Core.Model
{
   public class CurrentAffair
    {
        public string SecurityKey { get; set; }
        public long AffairId { get; set; }
        public long CategoryId { get; set; }
        public string Affair { get; set; }
        public string Category { get; set; }
        public DateTime AffairDate { get; set; }
    }
}

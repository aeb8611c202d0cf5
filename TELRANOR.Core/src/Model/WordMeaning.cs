/*
 * Data-only meaning of a word in one language, with the authoring member, creation and
 * modification times and a content status as text.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class WordMeaning
    {
        public string SecurityKey { get; set; }
        public long MeaningId { get; set; }
        public long WordId { get; set; }
        public Enum.Lists.Language Language { get; set; }
        public string WordType { get; set; }
        public string Meaning { get; set; }

        public long MemberId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public string ContentStatus { get; set; }

    }
}

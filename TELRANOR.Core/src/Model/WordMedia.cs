/*
 * Data-only media record that links a word to a media path of an enum-typed kind, with its source,
 * authoring member, timestamps and content status.
 */
using System;

namespace TELRANOR.Core.Model
{
    public class WordMedia
    {
        public string SecurityKey { get; set; }
        public long WordMediaId { get; set; }
        public long WordId { get; set; }
        public Enum.Lists.MediaType MediaType { get; set; }
        public string MediaPath { get; set; }
        public string Source { get; set; }

        public long MemberId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public string ContentStatus { get; set; }
    }
}

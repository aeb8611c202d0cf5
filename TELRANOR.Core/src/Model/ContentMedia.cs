/*
 * Holds one media item tied to a content title through ContentTitleId, with its path, source,
 * type, dates and status, and an IsTitleImage flag. It carries no logic.
 */
using static TELRANOR.Core.Enum.Lists;
using System;

namespace TELRANOR.Core.Model
{
    public class ContentMedia
    {
        public string SecurityKey { get; set; }
        public long MediaId { get; set; }
        public long ContentTitleId { get; set; }
        public string MediaPath { get; set; }
        public string Source { get; set; }
        public long MemberId { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsTitleImage { get; set; }
        public MediaType MediaType { get; set; }
        public DateTime ModifyDate { get; set; }
        public string ContentStatus { get; set; }
    }
}

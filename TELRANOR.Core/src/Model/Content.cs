/*
 * Holds a content record with title, language, intro, keywords, an HTML body, author id, dates,
 * status and publish flag, plus a list of ContentMedia items. It has no methods, and
 * lstContentMedia is null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    public class Content
    {
        public string SecurityKey { get; set; }
        public long ContentId { get; set; }
        public string ContentTitle { get; set; }
        public long ContentTitleId { get; set; }
        public Language Language { get; set; }
        public string Intro { get; set; }
        public string Keyword { get; set; }
        public string HTMLContent { get; set; }
        public long MemberId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public string Remark { get; set; }
        public bool IsPublish { get; set; }
        public string Source { get; set; }
        public string ContentStatus { get; set; }
        public List<ContentMedia> lstContentMedia { get; set; }
    }
}

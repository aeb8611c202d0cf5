/*
 * Plain data for a dated quote with its author and language; LimitedAccessSectionNo holds section
 * numbers as an int array.
 */
using System;
using System.Net.Http;
using System.Text.Json;

namespace TELRANOR.Core.Model
{
    public class Quote
    {
        public string SecurityKey { get; set; }
        public long QuoteId { get; set; }
        public string QuoteText { get; set; }
        public string QuoteBy { get; set; }
        public Language Language { get; set; }
        public DateTime PublishDate { get; set; } 
        public int[] LimitedAccessSectionNo { get; set; }
    }
}

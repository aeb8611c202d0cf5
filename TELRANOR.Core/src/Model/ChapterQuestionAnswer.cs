/*
 * Holds one student's answer to a chapter question in a given round: it links the question and the
 * student and stores the chosen answer as an int. It has no behaviour of its own.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class ChapterQuestionAnswer
    {
        public string SecurityKey { get; set; }
        public long TranId { get; set; }
        public DateTime CreateTime { get; set; }
        public ChapterQuestion ChapterQuestion { get; set; }
        public Student Student { get; set; }
        public int StudentAnswer { get; set; }
        public int Round { get; set; }
    }
}

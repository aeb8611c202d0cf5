/*
 * Data-only pronunciation text of a word in one language.
 */
namespace TELRANOR.Core.Model
{
    public class WordPronunciation
    {
        public string SecurityKey { get; set; }
        public long PronunciationId { get; set; }
        public long WordId { get; set; }
        public Enum.Lists.Language Language { get; set; }
        public string Pronunciation { get; set; }
    }
}

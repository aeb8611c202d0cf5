namespace TELRANOR.Core.Model.Galravo
{
    /// <summary>
    /// Link row pairing a teacher challenge with one chapter. It has no API calls.
    /// </summary>
    public class TeacherChallengeChapter
    {
        public long TranId { get; set; }
        public TeacherChallenge TeacherChallenge { get; set; }
        public SyllabusChapter Chapter { get; set; }
    }
}

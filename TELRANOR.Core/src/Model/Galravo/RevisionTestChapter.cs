/*
 * Data-only link between a RevisionTest and one SyllabusChapter.
 */
namespace TELRANOR.Core.Model.Galravo
{
    public class RevisionTestChapter
    {
        public long TranId { get; set; }
        public RevisionTest RevisionTest { get; set; }
        public SyllabusChapter Chapter { get; set; }
    }
}

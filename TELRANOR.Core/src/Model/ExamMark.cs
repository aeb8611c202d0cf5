namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Marks of a student in a school exam. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class ExamMark
    {
    }
}

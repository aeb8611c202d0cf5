namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Exam alert record. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class ExamAlert
    {
    }
}

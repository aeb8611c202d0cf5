namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Completion entry of a homework. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class HomeworkCompletionLog
    {
    }
}

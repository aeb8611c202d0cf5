namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Difficulty level of a question. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class DifficultyLevel
    {
    }
}

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Learning video record. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class LearningVideo
    {
    }
}

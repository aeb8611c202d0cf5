namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Homework record of a student. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class Homework
    {
    }
}

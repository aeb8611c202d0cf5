namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Frequently asked question record. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class FAQ
    {
    }
}

namespace TELRANOR.Core.Model.Marketing
{
    /// <summary>
    /// Marketing campaign a member belongs to. Exchanged with the web API as JSON; no member is
    /// read here.
    /// </summary>
    public class Campaign
    {
    }
}

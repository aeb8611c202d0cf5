namespace TELRANOR.Core.Model
{
    /// <summary>
    /// One group of a report fetched from the Report API. Exchanged as JSON; no member is read here.
    /// </summary>
    public class GroupReport
    {
    }
}

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Product feature record, fetched by id. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class Feature
    {
    }
}

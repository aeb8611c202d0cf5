namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Word of the day from the dictionary API. Exchanged as JSON; no member is read here.
    /// </summary>
    public class DictionaryWord
    {
    }
}

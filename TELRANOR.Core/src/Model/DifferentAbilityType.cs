namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Lookup entry of a school's master lists. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class DifferentAbilityType
    {
    }
}

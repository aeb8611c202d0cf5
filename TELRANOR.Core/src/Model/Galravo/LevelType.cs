/*
 * Plain data holder pairing a level type id with its name; it has no behavior.
 */
namespace TELRANOR.Core.Model.Galravo
{
    public class LevelType
    {
        public long LevelTypeId { get; set; }
        public string LevelTypeName { get; set; }
    }
}

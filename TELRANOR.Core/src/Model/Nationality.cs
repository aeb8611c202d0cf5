/*
 * Plain data holder for a numeric id and a name, with no behavior.
 */
namespace TELRANOR.Core.Model
{
   public class Nationality
    {
        public long NationalityId { get; set; }
        public string NationalityName { get; set; }
    }
}

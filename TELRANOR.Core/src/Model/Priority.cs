/*
 * Plain id and name pair for a priority value.
 */
namespace TELRANOR.Core.Model
{
   public class Priority
    {
        public long PriorityId { get; set; }
        public string PriorityName { get; set; }
    }
    
}

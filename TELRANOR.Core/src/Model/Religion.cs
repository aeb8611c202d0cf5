/*
 * Plain id and name pair for a religion entry.
 */
namespace TELRANOR.Core.Model
{
    public class Religion
    {
        public long ReligionId { get; set; }
       
        public string ReligionName { get; set; }
    }
}

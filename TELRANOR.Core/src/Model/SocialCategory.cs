/*
 * Lookup item pairing a social category id with its display name.
 */
namespace TELRANOR.Core.Model
{
    public class SocialCategory
    {
        public long SocialCategoryId { get; set; }
        public string CategoryName { get; set; }
    }
}

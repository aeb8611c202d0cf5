/*
 * Pairs a content type's id with its name; ChapterContent sends it with only ContentTypeId set.
 */
namespace TELRANOR.Core.Model
{
    public class ContentType
    {
        public long ContentTypeId { get; set; }
        public string ContentTypeName { get; set; }
    }
}

/*
 * Plain image data for a post; System.Text.Json serializes FileData as base64.
 */
namespace TELRANOR.Core.Model
{
    public class PostImage
    {
        public string SecurityKey { get; set; }
        public long PostId { get; set; }
        public long ImageId { get; set; }
        public string FileName { get; set; }
        public byte[] FileData { get; set; }
    }
}

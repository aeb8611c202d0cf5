/*
 * Data-only sender name entry with a message limit and its owning WAUser.
 */
namespace TELRANOR.Core.Model.WAMsg
{
    public class SenderName
    {
        public string SecurityKey { get; set; }
        public string SenderNameTest { get; set; }
        public int MsgLimit { get; set; }
        public WAUser WAUser { get; set; }

    }
}

/*
 * Holds a talk program's id, guest name and subject, with its security key.
 */
namespace TELRANOR.Core.Model.TalkWithScientist
{
    public class TalkProgram
    {
        public string SecurityKey { get; set; }
        public long ProgramId { get; set; }
        public string GuestName { get; set; }
        public string Subject { get; set; }
    }
}

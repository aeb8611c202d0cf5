/*
 * Pairs an appointment nature id with its display name.
 */
using TELRANOR.Core.Enum;

namespace TELRANOR.Core.Model
{
    public class AppointmentNature
    {
        public long AppointmentNatureId { get; set; }
        public string AppointmentNatureName { get; set; }
    }
}

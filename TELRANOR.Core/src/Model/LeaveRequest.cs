namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Leave request of a student or division. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class LeaveRequest
    {
    }
}

namespace TELRANOR.Core.Model.Galravo
{
    /// <summary>
    /// An assignment challenge that a participant of The Officer competition created, shared by
    /// link with its number (Utilities.ShareAssignmentChallange). It has no API calls.
    /// </summary>
    public class AssignmentChallange
    {
        public long AssignmentId { get; set; }
        public int AssignmentNo { get; set; }
        public Competition.Participant Participant { get; set; }
    }
}

using SQLite;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// The one row of the app's local settings table: the signed-in member and the security key.
    /// </summary>
    public class LDBSetting
    {
        [PrimaryKey]
        public int Id { get; set; }
        public long MemberId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PrimaryMobileNo { get; set; }
        public string OTP { get; set; }
        public string securityKey { get; set; }
    }
}

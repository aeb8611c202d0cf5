/*
 * Pairs a management type's id with its name, plus a security key.
 */
namespace TELRANOR.Core.Model
{
    public class SchoolManagementType
    {
        #region Property
        public string SecurityKey { get; set; }
        public long ManagementTypeId { get; set; }
        public string ManagementType { get; set; }
        #endregion
    }
}

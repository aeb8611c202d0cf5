namespace TELRANOR.Core.Model
{
    /// <summary>
    /// The roles that may not use the Galravo screens. The same check in GalravoStudentHome.Menu
    /// compares Role.RoleId with 18, 21 and 20: Lists.Role.Principal, Teacher and SchoolAdmin.
    /// </summary>
    public enum MemberRoleEnum
    {
        SchoolHead = 18,
        Admin = 20,
        Scholar = 21
    }
}

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// The roles that may not use the Galravo screens. GalravoStudentHome.Menu and Home.Menus
    /// compare Role.RoleId with these members, whose values equal Lists.Role.Principal,
    /// SchoolAdmin and Teacher.
    /// </summary>
    public enum MemberRoleEnum
    {
        SchoolHead = 18,
        Admin = 20,
        Scholar = 21
    }
}

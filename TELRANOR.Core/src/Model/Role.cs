/*
 * Describes a role record (id, name, description, Comission value and key) and turns numeric role
 * ids into TELRANOR.Core.Enum.Lists.Role values. GetRole is a plain switch over ids 1 to 39 and
 * reads no instance state, so any Role instance can call it. GetRegistrationRole builds the short
 * list of roles offered at sign-up, taking each id by casting the same enum. Nothing here touches
 * the network; the properties are plain settable values.
 */
using System;
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    public class Role
    {
        public string SecurityKey { get; set; }
        public long RoleId { get; set; }
        public string RoleName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Decimal keeps the Comission value exact in base ten, so amounts such as 0.1 pick up no
        /// binary rounding error.
        /// </summary>
        public decimal Comission { get; set; }

        /// <summary>
        /// Maps a role id to its enum member with an explicit switch, so the result does not rely
        /// on casting a number to the enum; for example 23 gives Student and 38 gives Telecaller.
        /// </summary>
        public TELRANOR.Core.Enum.Lists.Role GetRole(long roleId)
        {
            switch (roleId)
            {
                case 1:
                    return TELRANOR.Core.Enum.Lists.Role.Company;
                case 2:
                    return TELRANOR.Core.Enum.Lists.Role.BusinessAssociate;
                case 3:
                    return TELRANOR.Core.Enum.Lists.Role.BusinessPartner;
                case 4:
                    return TELRANOR.Core.Enum.Lists.Role.LimitedAccess;
                case 5:
                    return TELRANOR.Core.Enum.Lists.Role.Member;
                case 6:
                    return TELRANOR.Core.Enum.Lists.Role.CustomerCare;
                case 7:
                    return TELRANOR.Core.Enum.Lists.Role.KPExecutive;
                case 8:
                    return TELRANOR.Core.Enum.Lists.Role.FreeMember;
                case 9:
                    return TELRANOR.Core.Enum.Lists.Role.User;
                case 10:
                    return TELRANOR.Core.Enum.Lists.Role.EnterprisePartner;
                case 11:
                    return TELRANOR.Core.Enum.Lists.Role.School;
                case 12:
                    return TELRANOR.Core.Enum.Lists.Role.BAOnSalary;
                case 13:
                    return TELRANOR.Core.Enum.Lists.Role.PrimeMember;
                case 14:
                    return TELRANOR.Core.Enum.Lists.Role.Parent;
                case 15:
                    return TELRANOR.Core.Enum.Lists.Role.SubjectTeacher;
                case 16:
                    return TELRANOR.Core.Enum.Lists.Role.Driver;
                case 17:
                    return TELRANOR.Core.Enum.Lists.Role.ClassTeacher;
                case 18:
                    return TELRANOR.Core.Enum.Lists.Role.Principal;
                case 19:
                    return TELRANOR.Core.Enum.Lists.Role.NonTeachingStaff;
                case 20:
                    return TELRANOR.Core.Enum.Lists.Role.SchoolAdmin;
                case 21:
                    return TELRANOR.Core.Enum.Lists.Role.Teacher;
                case 22:
                    return TELRANOR.Core.Enum.Lists.Role.SchoolStaff;
                case 23:
                    return TELRANOR.Core.Enum.Lists.Role.Student;
                case 24:
                    return TELRANOR.Core.Enum.Lists.Role.TownAdmin;
                case 25:
                    return TELRANOR.Core.Enum.Lists.Role.Citizen;
                case 26:
                    return TELRANOR.Core.Enum.Lists.Role.Chairman;
                case 27:
                    return TELRANOR.Core.Enum.Lists.Role.Director;
                case 28:
                    return TELRANOR.Core.Enum.Lists.Role.Secretary;
                case 29:
                    return TELRANOR.Core.Enum.Lists.Role.Treasurer;
                case 30:
                    return TELRANOR.Core.Enum.Lists.Role.SE_Evaluator;
                case 31:
                    return TELRANOR.Core.Enum.Lists.Role.SE_Admin;
                case 32:
                    return TELRANOR.Core.Enum.Lists.Role.SE_SchoolAdmin;
                case 33:
                    return TELRANOR.Core.Enum.Lists.Role.SE_Participant;
                case 34:
                    return TELRANOR.Core.Enum.Lists.Role.SE_Coordinator;
                case 35:
                    return TELRANOR.Core.Enum.Lists.Role.Garja_MH_Evaluators;
                case 36:
                    return TELRANOR.Core.Enum.Lists.Role.SubFranchise;
                case 37:
                    return TELRANOR.Core.Enum.Lists.Role.PoliticalClient;
                case 38:
                    return TELRANOR.Core.Enum.Lists.Role.Telecaller;
                case 39:
                    return TELRANOR.Core.Enum.Lists.Role.ScholarImplementation;
                // Any id outside 1 to 39, including 0 and negatives, falls back to Member, the
                // same value id 5 returns, so the result alone cannot tell an unknown id from a
                // real Member id.
                default:
                    return TELRANOR.Core.Enum.Lists.Role.Member;
            }
        }
        /// <summary>
        /// Fixed list of the four roles offered at registration, in display order: Student,
        /// Principal, Teacher, Parent. The ids come from Lists.Role and match the cases in GetRole
        /// (23, 18, 21, 14).
        /// </summary>
        public static List<Role> GetRegistrationRole()
        {
            List<Role> lstRole = new List<Role>();
            Role role = new Role();
            role = new Role();
            // The cast sets RoleId to the enum's own number, which GetRole maps back to the same
            // member (Student is case 23 in the switch).
            role.RoleId = (long)Enum.Lists.Role.Student;
            role.RoleName = "Student";
            lstRole.Add(role);
            // A new Role is created before each entry; reusing one instance would add the same
            // reference four times, and every entry would show the last name set.
            role = new Role();
            role.RoleId = (long)Enum.Lists.Role.Principal;
            // RoleName is display text set here and can differ from the enum member name, as with
            // Principal shown as "Principal/Head Master".
            role.RoleName = "Principal/Head Master";
            lstRole.Add(role);
            role = new Role();
            role.RoleId = (long)Enum.Lists.Role.Teacher;
            role.RoleName = "Teacher";
            lstRole.Add(role);
            role = new Role();
            role.RoleId = (long)Enum.Lists.Role.Parent;
            role.RoleName = "Parent";
            lstRole.Add(role);
            // The list is built fresh on every call, so callers may add to or reorder it without
            // affecting later calls.
            return lstRole;
        }
    }
}

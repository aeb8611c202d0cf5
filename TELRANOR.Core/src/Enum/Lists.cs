/*
 * Groups the application's fixed choice lists as enums nested inside the Lists class, so callers
 * refer to them as Lists.Role, Lists.Gender and so on. Every member has an explicit integer value
 * starting at 1. No list therefore has a member equal to 0, which is the default value of an enum
 * field that was never assigned. Converting between these enums and int depends on these exact
 * numbers, so changing a number changes which member an integer maps to.
 */
namespace TELRANOR.Core.Enum
{
    /// <summary>
    /// Holds no state, and its constructor does nothing; the class only serves as a container for
    /// the nested enums.
    /// </summary>
    public class Lists
    {
        public Lists()
        {

        }

        public enum MemberStatus
        {
            Registered = 1,
            Active = 2,
            Inactive = 3,
            Blocked = 4,
        }
        public enum ContentStatus
        {
            NoChange = 1,
            Modify = 2,
            NewContent = 3,
        }
        /// <summary>
        /// The numbers match the names, so (int)Level.Level3 is 3.
        /// </summary>
        public enum Level
        {
            Level1 = 1,
            Level2 = 2,
            Level3 = 3,
            Level4 = 4,
            Level5 = 5,
        }
        public enum SchoolBusinessStatus
        {
            Open = 1,
            Locked = 2,
            Enroll = 3,
            SCALP = 4,
        }
        public enum PaymentType
        {
            ChequeDeposit = 1,
            OnlineTransfer = 2,
            PaymentGateway = 3,
            Cash = 4,
            DigitalMoney = 5
        }
        public enum AppointmentNature
        {
            Regular = 1,
            Contract = 2,
            Part_Time = 3,
        }
        public enum SocialCategory
        {
            General = 1,
            ST = 2,
            SC = 3,
            OBC = 4,
            ORC = 5,
            Other = 6
        }
        /// <summary>
        /// NA is an ordinary member with value 3; a field that was never set still reads 0, not NA.
        /// </summary>
        public enum BankAcType
        {
            Saving = 1,
            Current = 2,
            NA = 3
        }
        public enum AdmissionQuotaType
        {
            Regular = 1,
            RTE = 2,
            EWS = 3,
            Sibling = 4
        }
        public enum SchoolType
        {
            Boys = 1,
            Girls = 2,
            Co_Education = 3
        }
        public enum SchoolLocation
        {
            Rural = 1,
            Urban = 2
        }
        public enum Gender
        {
            Male = 1,
            Female = 2,
            Trans_Gender = 3
        }
        public enum MediaType
        {
            Image = 1,
            YoutubeLink = 2,
            Audio = 3,
            Video = 4
        }
        public enum Language
        {
            Marathi = 1,
            English = 2
        }
        public enum PostCategory
        {
            News = 1,
            Information = 2,
            Acheivement = 3,
            Notice = 4,
            Creativity = 5,
            Event = 6,
            Announcement = 7,
            Other = 8
        }
        /// <summary>
        /// Values 1 to 39 are each used exactly once, but they are not declared in value order.
        /// Enum.GetValues returns members sorted by value, so it lists LimitedAccess fourth, not
        /// after PrimeMember.
        /// </summary>
        public enum Role
        {
            Company = 1,
            BusinessAssociate = 2,
            BusinessPartner = 3,
            Member = 5,
            CustomerCare = 6,
            KPExecutive = 7,
            FreeMember = 8,
            User = 9,
            EnterprisePartner = 10,
            School = 11,
            BAOnSalary = 12,
            PrimeMember = 13,
            /// <summary>
            /// Fills the gap between BusinessPartner = 3 and Member = 5.
            /// </summary>
            LimitedAccess = 4,
            Parent=14,
            SubjectTeacher=15,
            Driver=16,
            NonTeachingStaff=17,
            Principal=18,
            ClassTeacher=19,
            SchoolAdmin=20,
            Teacher=21,
            SchoolStaff = 22,
            Student = 23,
            Citizen = 24,
            TownAdmin = 25,
            Chairman = 26,
            Director = 27,
            Secretary = 28,
            Treasurer = 29,
            SE_Evaluator = 30,
            SE_Admin = 31,
            SE_SchoolAdmin = 32,
            SE_Participant = 33,
            SE_Coordinator = 34,
            Garja_MH_Evaluators = 35,
            SubFranchise = 36,
            PoliticalClient = 37,
            Telecaller = 38,
            /// <summary>
            /// This is the highest value in use. A member added after it without a number would get
            /// 40, one more than the previous value.
            /// </summary>
            ScholarImplementation =39
        }
    }
}

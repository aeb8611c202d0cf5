/*
 * Builds fixed lists of menu tiles for the app's screens and user roles. Each tile holds an
 * identifier, a display label, an icon reference and a role tag, and most icons are Setting.Icon
 * followed by a file name. Every method creates and fills a new list on each call, so a caller may
 * change what it gets without affecting later calls. List order is the order of the Add calls.
 * Only GetGMRTMenu, GetSchoolMenu and GetFranchiseMenu depend on an argument. No method reads the
 * instance's own properties, so any instance can call them, even one made with the empty
 * constructor.
 */
using System;
using System.Collections.Generic;

namespace TELRANOR.Core.Model
{
    public class SchoolMenu
    {

        #region Properties
        public string SecurityKey { get; set; }
        /// <summary>
        /// The tile identifier, which differs from the label (for example "ReportCard" against
        /// "Report Card"). It is repeated across lists, such as "Dashboard" in
        /// GetStudentMenuForTeacher and GetSchoolMasterMenu, and is unique only within each list
        /// returned here.
        /// </summary>
        public string MenuId { get; set; }
        public string MenuName { get; set; }
        /// <summary>
        /// Usually Setting.Icon plus a file name. Some entries in GetAboutDnyanvedMenu and
        /// GetTelecallerMenu hold a bare name instead, so the value does not always begin with
        /// Setting.Icon.
        /// </summary>
        public string MenuImage { get; set; }
        /// <summary>
        /// A text tag such as "Principal", "Teacher", "Student", "Citizen", "All" or empty. No
        /// method here filters on it; each decides which tiles to include from its own argument, or
        /// includes them all.
        /// </summary>
        public string Role { get; set; }
        #endregion
        /// <summary>
        /// The parameter names match the properties, so this. is needed to assign the properties
        /// rather than the parameters themselves. SecurityKey is left null.
        /// </summary>
        public SchoolMenu(string MenuId, string MenuName, string MenuImage, string Role)
        {
            this.MenuId = MenuId;
            this.MenuName = MenuName;
            this.MenuImage = MenuImage;
            this.Role = Role;
        }
        /// <summary>
        /// Leaves every property null. It lets instances be made by object initializers or
        /// deserializers, and such an instance is enough to call the list methods.
        /// </summary>
        public SchoolMenu()
        {

        }
        public List<SchoolMenu> GetStudentMenuForTeacher()
        {
            List<SchoolMenu> list = new List<SchoolMenu>();
            // This Dashboard tile uses the dashboard icon, while GetSchoolMasterMenu's Dashboard
            // tile uses the report card icon, so the id alone does not fix a tile's look.
            list.Add(new SchoolMenu("Dashboard", "Dashboard", Setting.Icon + "ico_dashboard.jpg", ""));
            list.Add(new SchoolMenu("ReportCard", "Report Card", Setting.Icon + "ico_report_card.png", ""));
            list.Add(new SchoolMenu("Profile", "Profile", Setting.Icon + "ico_analysis.png", ""));
            return list;
        }

        public List<SchoolMenu> ClassActivityMenu()
        {
            List<SchoolMenu> list = new List<SchoolMenu>();
            // The same id, label and icon appear again in GetSchoolMenu, where this tile goes to
            // every roleId.
            list.Add(new SchoolMenu("MarkChapter", "Mark Teached Chapter", Setting.Icon + "ico_report_card.png", ""));
            list.Add(new SchoolMenu("StudentList", "Student List", Setting.Icon + "student.png", ""));
            list.Add(new SchoolMenu("GalravoRank", "Class Rank", Setting.Icon + "ico_analysis.png", ""));
            list.Add(new SchoolMenu("SubjectRank", "Subject Wise Rank", Setting.Icon + "ico_analysis.png", ""));
            list.Add(new SchoolMenu("ChapterRank", "Chapter Wise Rank", Setting.Icon + "ico_analysis.png", ""));
            return list;
        }

        public List<SchoolMenu> GetSchoolMasterMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("Dashboard", "Dashboard", Setting.Icon + "ico_report_card.png", ""));
            lstMenu.Add(new SchoolMenu("ClassMaster", "Class Master", Setting.Icon + "ico_revision.png", ""));
            lstMenu.Add(new SchoolMenu("StaffMaster", "Staff Master", Setting.Icon + "ico_analysis.png", ""));
            lstMenu.Add(new SchoolMenu("SchoolInfo", "School Info", Setting.Icon + "ranking.png", ""));
            lstMenu.Add(new SchoolMenu("ClassesAllList", "Class List", Setting.Icon + "ranking.png", ""));

            return lstMenu;
        }

        public List<SchoolMenu> GetGalravoMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("Assessment", "Assess", Setting.Icon + "ico_report_card.png", ""));
            lstMenu.Add(new SchoolMenu("Revision", "Revise", Setting.Icon + "ico_revision.png", ""));
            lstMenu.Add(new SchoolMenu("Report", "Report Card", Setting.Icon + "ico_analysis.png", ""));
            lstMenu.Add(new SchoolMenu("SchoolRank", "School Rank", Setting.Icon + "ranking.png", ""));
            lstMenu.Add(new SchoolMenu("Doubt", "Doubts", Setting.Icon + "ico_doubt.png", ""));
            lstMenu.Add(new SchoolMenu("TeacherChallenge", "Teacher Challenges", Setting.Icon + "challenge.jpg", ""));
            // Opens the Galravo hub (GalravoStudentHome), whose own menu starts with this tile.
            lstMenu.Add(new SchoolMenu("Home", "Study Status", Setting.Icon + "ico_study_status.jpg", ""));

            return lstMenu;
        }

        /// <summary>
        /// count is never read; this overload differs from the one above by starting with Home
        /// (Study Status), adding Relearn and Progress and having no Report Card, Doubts or Teacher
        /// Challenges: it is GalravoStudentHome's own menu.
        /// </summary>
        public List<SchoolMenu> GetGalravoMenu(int count)
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("Home", "Study Status", Setting.Icon + "ico_study_status.jpg", ""));
            lstMenu.Add(new SchoolMenu("Assessment", "Assess", Setting.Icon + "ico_report_card.png", ""));
            lstMenu.Add(new SchoolMenu("Relearn", "Relearn", Setting.Icon + "ico_relearn.png", ""));
            lstMenu.Add(new SchoolMenu("Revision", "Revise", Setting.Icon + "ico_revision.png", ""));
            lstMenu.Add(new SchoolMenu("Progress", "Progress", Setting.Icon + "ico_analysis.png", ""));
            lstMenu.Add(new SchoolMenu("SchoolRank", "School Rank", Setting.Icon + "ranking.png", ""));

            return lstMenu;
        }

        public List<SchoolMenu> GetLearnAcademicMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("AcademicResources", "Academic Resources", Setting.Icon + "ico_academic_resources.png", ""));
            lstMenu.Add(new SchoolMenu("KnowledgeResources", "Knowledge Resources", Setting.Icon + "ico_knowledge_resources.png", ""));

            return lstMenu;
        }

        public List<SchoolMenu> GetGrowSkillMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("GMRT", "GMRT Science Exhibition", Setting.Icon + "ico_gmrt.jpg", ""));
            // This label is non-ASCII text, so the file must keep a Unicode encoding for the label
            // to survive editing.
            lstMenu.Add(new SchoolMenu("Vidnyanganga", "विज्ञानगंगा", Setting.Icon + "ico_vidnyanganga.jpg", ""));

            return lstMenu;
        }

        public List<SchoolMenu> GetVidnyanGangaMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("ActivityVideos", "VG Activity Videos", Setting.Icon + "ico_vidnyanganga.jpg", ""));
            lstMenu.Add(new SchoolMenu("HCSession", "Hobby Class Sessions", Setting.Icon + "ico_vgsession.jpg", ""));
            lstMenu.Add(new SchoolMenu("AskQuestion", "Ask Question", Setting.Icon + "ico_asktoexpert.png", ""));
            lstMenu.Add(new SchoolMenu("ExpertQuestion", "Expert Question", Setting.Icon + "ico_askquestion.png", ""));
            lstMenu.Add(new SchoolMenu("SubmitVideo", "Submit HC Video", Setting.Icon + "ico_upload_video.png", ""));
            lstMenu.Add(new SchoolMenu("StudentQues", "Students Questions", Setting.Icon + "ico_studentques.jpg", ""));

            return lstMenu;
        }

        public List<SchoolMenu> GetTWSMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("AskQue", "Ask Questions", Setting.Icon + "ico_why.png", ""));
            lstMenu.Add(new SchoolMenu("Episode", "Episodes", Setting.Icon + "ico_tws_about.jpg", ""));

            return lstMenu;
        }

        public List<SchoolMenu> GetALVANEX()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            // Matches the Daily Brain Tonic tile of GetEduServices in id, label and icon, but
            // carries an empty role tag instead of "Principal".
            lstMenu.Add(new SchoolMenu("DBT", "Daily Brain Tonic", Setting.Icon + "ico_dbt.png", ""));
            lstMenu.Add(new SchoolMenu("TalkwithScientist", "Talk With Scientist", Setting.Icon + "ico_tws_about.jpg", ""));

            return lstMenu;
        }

        public List<SchoolMenu> GetOnlineTestShortMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("EditTest", "Edit Test", Setting.Icon + "dayinhistory", ""));
            lstMenu.Add(new SchoolMenu("ViewResult", "View Result", Setting.Icon + "didyouknow", ""));


            return lstMenu;
        }

        public List<SchoolMenu> GetAboutDnyanvedMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            // Only this tile and the next build their icon from Setting.Icon. The remaining five
            // hold a bare name such as "rating" or "share".
            lstMenu.Add(new SchoolMenu("connect_school", "Sibling Registration", Setting.Icon + "ico_student_registration.png", ""));
            lstMenu.Add(new SchoolMenu("report_issue", "Report Issue", Setting.Icon + "ic_supportticket.png", ""));
            lstMenu.Add(new SchoolMenu("about", "About Brightleaf Learning", "gdicon", ""));
            lstMenu.Add(new SchoolMenu("rate_app", "Give Rating", "rating", ""));
            lstMenu.Add(new SchoolMenu("fb", "Facebook", "facebook", ""));
            lstMenu.Add(new SchoolMenu("youtube", "Youtube", "youtube", ""));
            lstMenu.Add(new SchoolMenu("shareapp", "Share App", "share", ""));

            return lstMenu;
        }

        public List<SchoolMenu> GetDBTMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("DayInHistory", "Day In History", Setting.Icon + "ico_dayinhistory.png", ""));
            lstMenu.Add(new SchoolMenu("KnowState", "Know Our State", Setting.Icon + "ico_knowstate.png", ""));
            lstMenu.Add(new SchoolMenu("KnowWorld", "Know Our World", Setting.Icon + "ico_knowworld.png", ""));
            lstMenu.Add(new SchoolMenu("KnowCountry", "Know Our Country", Setting.Icon + "ico_knowindia.jpg", ""));
            lstMenu.Add(new SchoolMenu("WhyWhereWhat", "Why What Where How", Setting.Icon + "ico_why.png", ""));
            lstMenu.Add(new SchoolMenu("Person", "Person", Setting.Icon + "ico_person.jpg", ""));
            lstMenu.Add(new SchoolMenu("Place", "Place", Setting.Icon + "ico_knowplace.png", ""));

            return lstMenu;
        }

        //Exhibition
        /// <summary>
        /// The exhibition's organisers (SE_Admin, SE_Coordinator) also get its dashboard.
        /// </summary>
        public List<SchoolMenu> GetGMRTMenu(long roleId)
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("aboutgmrt", "About GMRT", Setting.Icon + "ico_gmrt.jpg", ""));
            lstMenu.Add(new SchoolMenu("Rules", "Guidelines", Setting.Icon + "ico_rules.jpg", ""));
            lstMenu.Add(new SchoolMenu("MyProject", "My Project", Setting.Icon + "ico_myproject.jpg", ""));
            // Enum here resolves to the TELRANOR.Core.Enum namespace rather than System.Enum,
            // because the enclosing namespaces are searched before the file-level using System.
            // The enum is cast to long, so roleId must carry the numeric enum value. Any other id
            // yields only the first three tiles.
            if (roleId == (long)Enum.Lists.Role.SE_Admin || roleId == (long)Enum.Lists.Role.SE_Coordinator)
                lstMenu.Add(new SchoolMenu("SEDashboard", "Exhibition Dashboard", Setting.Icon + "ico_dashboard.jpg", ""));

            return lstMenu;
        }

        /// <summary>
        /// Shares the aboutgmrt tile with GetGMRTMenu but takes no role, and always returns the
        /// same six exhibition tiles.
        /// </summary>
        public List<SchoolMenu> GetMenu()
        {
            List<SchoolMenu> lstMenu = new List<SchoolMenu>();

            lstMenu.Add(new SchoolMenu("aboutgmrt", "About GMRT", Setting.Icon + "ico_gmrt.jpg", ""));
            lstMenu.Add(new SchoolMenu("groupwise", "Groupwise Projects", Setting.Icon + "ico_exhibition.jpg", ""));
            lstMenu.Add(new SchoolMenu("schoolwise", "Schoolwise Projects", Setting.Icon + "ico_exhibition.jpg", ""));
            lstMenu.Add(new SchoolMenu("result", "Result", Setting.Icon + "ico_evaluation.jpg", ""));
            lstMenu.Add(new SchoolMenu("ParticipantCertificate", "Participant Certificate", Setting.Icon + "ico_evaluation.jpg", ""));
            lstMenu.Add(new SchoolMenu("TeacherCertificate", "Teacher Certificate", Setting.Icon + "ico_evaluation.jpg", ""));

            return lstMenu;
        }


        public List<SchoolMenu> GetMenuByRole()
        {
            List<SchoolMenu> getMenu = new List<SchoolMenu>();
            List<SchoolMenu> lstGetMenu = new List<SchoolMenu>();
            //Principal/School Staff
            getMenu.Add(new SchoolMenu("SchoolMaster", "School Master", Setting.Icon + "ico_school_master.png", "Principal"));
            getMenu.Add(new SchoolMenu("Classes", "Clasess", Setting.Icon + "ico_classroom.png", "Principal"));
            getMenu.Add(new SchoolMenu("PrincipalNotice", "Notice", Setting.Icon + "ico_noticeboard.png", "Principal"));
            getMenu.Add(new SchoolMenu("PrincipalDashboard", "Dashboard", Setting.Icon + "ico_dashboard.jpg", "Principal"));
            getMenu.Add(new SchoolMenu("Reports", "Reports", Setting.Icon + "ic_document.png", "Principal"));

            //Teacher
            getMenu.Add(new SchoolMenu("TeacherClasses", "Classes", Setting.Icon + "ico_classroom.png", "Teacher"));
            getMenu.Add(new SchoolMenu("TeacherNotice", "Notice", Setting.Icon + "ico_noticeboard.png", "Teacher"));
            getMenu.Add(new SchoolMenu("TeacherTimetable", "Timetable", Setting.Icon + "ico_timetable.jpg", "Teacher"));

            //Student
            getMenu.Add(new SchoolMenu("StudentSyllabus", "Syllabus", Setting.Icon + "ic_syllabus_content.png", "Student"));
            getMenu.Add(new SchoolMenu("StudentHomework", "Homework", Setting.Icon + "ico_homework.png", "Student"));
            getMenu.Add(new SchoolMenu("StudentNotice", "Notice", Setting.Icon + "ico_noticeboard.png", "Student"));
            getMenu.Add(new SchoolMenu("StudentAssignment", "Assignment", Setting.Icon + "ico_assignment.png", "Student"));
            getMenu.Add(new SchoolMenu("StudentTimetable", "Time Table", Setting.Icon + "ico_timetable.jpg", "Student"));
            getMenu.Add(new SchoolMenu("StudentOnlineTest", "Online Test", Setting.Icon + "ico_onlinetest.png", "Student"));
            getMenu.Add(new SchoolMenu("Resourses", "Resourses", Setting.Icon + "ic_document.png", "All"));


            //All
            lstGetMenu.Add(new SchoolMenu("Resourses", "Resources", Setting.Icon + "ic_resource.png", "All"));

            return lstGetMenu;
        }

        /// <summary>
        /// The same base entries are returned for every role; roleId only decides whether My Challenges
        /// (teachers) and the master entries (Teacher List, Classes List, School Panel and, for the
        /// principal, School Admin) are added at the end.
        /// </summary>
        public List<SchoolMenu> GetSchoolMenu(long roleId)
        {
            List<SchoolMenu> getMenu = new List<SchoolMenu>();
            getMenu.Add(new SchoolMenu("ScholarDashboard", "Dashboard", Setting.Icon + "ico_dashboard.jpg", "Citizen"));
            getMenu.Add(new SchoolMenu("defineTeacherStandard", "Teaching Standard", Setting.Icon + "ico_classroom.png", "Citizen"));
            // Tagged "Principal" but still added for every roleId, because the tag is never
            // consulted here.
            getMenu.Add(new SchoolMenu("defineTeachingSubject", "Teaching Subject", Setting.Icon + "teaching_subject.png", "Principal"));
            getMenu.Add(new SchoolMenu("Classes", "Division Report", Setting.Icon + "ico_analysis.png", "Principal"));
            getMenu.Add(new SchoolMenu("MarkChapter", "Mark Teached Chapter", Setting.Icon + "ico_report_card.png", ""));
            getMenu.Add(new SchoolMenu("VGEvaluation", "Vidnyanganga Evaluation", Setting.Icon + "ico_vidnyanganga.jpg", ""));
            // Teachers (ClassTeacher 19, Teacher 21) create their own challenges.
            if (roleId == 19 || roleId == 21)
                getMenu.Add(new SchoolMenu("MyChallenges", "My Challenges", Setting.Icon + "challenge.jpg", "Teacher"));

            // For roleId 18 or 20 the result has nine entries (ten for 18); for 19 or 21 seven; for any other value six.
            if (roleId == (long)Enum.Lists.Role.Principal || roleId == (long)Enum.Lists.Role.SchoolAdmin)
            {
                // Added for both Principal and SchoolAdmin. The principal then also gets School
                // Admin after these, so the principal's list ends with four master tiles.
                getMenu.Add(new SchoolMenu("TeacherMaster", "Teacher List", Setting.Icon + "ico_school_master.png", "Principal"));
                getMenu.Add(new SchoolMenu("ClassMaster", "Classes List", Setting.Icon + "ico_school_master.png", "Principal"));
                getMenu.Add(new SchoolMenu("SchoolPanel", "School Panel", Setting.Icon + "ico_school_master.png", "Principal"));
            }
            // The principal also names a teacher of the school as its admin.
            if (roleId == (long)Enum.Lists.Role.Principal)
                getMenu.Add(new SchoolMenu("defineSchoolAdmin", "School Admin", Setting.Icon + "ico_school_master.png", "Principal"));


            return getMenu;
        }

        public List<SchoolMenu> GetEduServices()
        {
            List<SchoolMenu> getMenu = new List<SchoolMenu>();
            // All four tiles carry the Principal tag, but no role is checked and every caller gets
            // the same list.
            getMenu.Add(new SchoolMenu("DBT", "Daily Brain Tonic", Setting.Icon + "ico_dbt.png", "Principal"));
            getMenu.Add(new SchoolMenu("AAQ", "Ask Any Questions", Setting.Icon + "aaq.jpg", "Principal"));
            getMenu.Add(new SchoolMenu("GKTest", "GK Tests", Setting.Icon + "gk_test.jpg", "Principal"));
            getMenu.Add(new SchoolMenu("Video", "Inspiring Videos", Setting.Icon + "inspiring_video.jpg", "Principal"));

            return getMenu;
        }

        /// <summary>
        /// Takes the enum itself rather than a long. Only BusinessPartner gets the four-tile list.
        /// Every other role value, whatever it is, falls to the five-tile list, which adds
        /// BADashboard and Team Report.
        /// </summary>
        public List<SchoolMenu> GetFranchiseMenu(TELRANOR.Core.Enum.Lists.Role role)
        {
            List<SchoolMenu> getMenu = new List<SchoolMenu>();

            if (role == Enum.Lists.Role.BusinessPartner)
            {
                getMenu.Add(new SchoolMenu("Dashboard", "Dashboard", Setting.Icon + "ico_dashboard.jpg", "Citizen"));
                getMenu.Add(new SchoolMenu("RegList", "Registration List", Setting.Icon + "ico_referral.jpg", "Citizen"));
                getMenu.Add(new SchoolMenu("Orders", "My Orders", Setting.Icon + "orders.jpg", "Citizen"));
                getMenu.Add(new SchoolMenu("Referral", "Referral", Setting.Icon + "ico_referral.jpg", "Citizen"));
            }
            else
            {
                getMenu.Add(new SchoolMenu("BADashboard", "Dashboard", Setting.Icon + "ico_dashboard.jpg", "Citizen"));
                getMenu.Add(new SchoolMenu("TeamList", "Team Report", Setting.Icon + "ico_growth.jpg", "Citizen"));
                // Same RegList id and label as the BusinessPartner branch, but with the student
                // registration icon instead of the referral one.
                getMenu.Add(new SchoolMenu("RegList", "Registration List", Setting.Icon + "ico_student_registration.png", "Citizen"));
                getMenu.Add(new SchoolMenu("Orders", "My Orders", Setting.Icon + "orders.jpg", "Citizen"));
                getMenu.Add(new SchoolMenu("Referral", "Referral", Setting.Icon + "ico_referral.jpg", "Citizen"));
            }
            return getMenu;
        }

        public List<SchoolMenu> GetTelecallerMenu()
        {
            List<SchoolMenu> getMenu = new List<SchoolMenu>();

            getMenu.Add(new SchoolMenu("TeleMySchool", "My School", Setting.Icon + "ico_dashboard.jpg", "Citizen"));
            getMenu.Add(new SchoolMenu("SchoolReg", "School Registration", Setting.Icon + "ico_school_master.png", "Citizen"));
            getMenu.Add(new SchoolMenu("Login", "Any Login", Setting.Icon + "ic_profile.png", "Citizen"));
            // Its icon is the bare "password.svg", without the Setting.Icon prefix used by the
            // other seven tiles.
            getMenu.Add(new SchoolMenu("GetOTP", "Get OTP", "password.svg", "Citizen"));
            getMenu.Add(new SchoolMenu("CallingList", "Calling List", Setting.Icon + "ic_profile.png", "Citizen"));
            getMenu.Add(new SchoolMenu("ActivateOrder", "Activate Order", Setting.Icon + "orders.jpg", "Citizen"));
            getMenu.Add(new SchoolMenu("DayReport", "Daily Call Report", Setting.Icon + "ic_supportticket.png", "Citizen"));
            getMenu.Add(new SchoolMenu("SalesReport", "Sales Report", Setting.Icon + "ico_dashboard.jpg", "Citizen"));

            return getMenu;
        }

        public List<SchoolMenu> GetScholarImplementationMenu()
        {
            List<SchoolMenu> lstGetMenu = new List<SchoolMenu>();

            // Same id, label, icon and tag as the School Registration tile in GetTelecallerMenu.
            lstGetMenu.Add(new SchoolMenu("SchoolReg", "School Registration", Setting.Icon + "ico_school_master.png", "Citizen"));
            lstGetMenu.Add(new SchoolMenu("ScholarSchoolList", "My School", Setting.Icon + "ico_dashboard.jpg", "Citizen"));

            return lstGetMenu;
        }

        public List<SchoolMenu> GetScholarMenu()
        {
            List<SchoolMenu> lstGetMenu = new List<SchoolMenu>();

            // Four tiles, all tagged "Citizen", returned the same for every caller.
            lstGetMenu.Add(new SchoolMenu("AboutScholar", "About Scholar Program", Setting.Icon + "gdscholar.png", "Citizen"));
            lstGetMenu.Add(new SchoolMenu("GKChallenge", "Daily GK Challenge", Setting.Icon + "challenge.jpg", "Citizen"));
            lstGetMenu.Add(new SchoolMenu("GKChallengeRanking", "Challenge Ranking", Setting.Icon + "ranking.png", "Citizen"));
            lstGetMenu.Add(new SchoolMenu("OnlineSeminar", "Online Seminar", Setting.Icon + "ico_seminar.jpg", "Citizen"));

            return lstGetMenu;
        }
    }
}

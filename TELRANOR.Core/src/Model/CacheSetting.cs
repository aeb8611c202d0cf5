/*
 * Holds static Boolean flags shared by all code in the process, one per named kind of data; each
 * starts false and keeps the last value assigned, and no instance is needed to read or write them.
 */
namespace TELRANOR.Core.Model
{
    public class CacheSetting
    {
        public static bool ExpireMemberInfoCache { set; get; }
        public static bool ExpireATLQuestion { set; get; }
        public static bool ExpirePracticeTest { set; get; }
        public static bool ExpireOnlineTestList { set; get; }
        public static bool ExpireOnlineTestQueList { set; get; }
        public static bool ExpireOTStudentAns { set; get; }
        public static bool ExpireEvaluationProjects { set; get; }
        public static bool ExpireCompetitionSchool { set; get; }
        public static bool ExpireAppVersion { set; get; }
    }
}

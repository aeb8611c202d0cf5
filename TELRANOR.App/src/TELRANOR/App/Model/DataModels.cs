using TELRANOR.Core.Model;

namespace TELRANOR.Core.Models.DataModels
{
    /// <summary>
    /// Reply of Admin/GetAllDistricts.
    /// </summary>
    public class District_List
    {
        public List<District> DistrictList { get; set; }
    }

    /// <summary>
    /// Reply of Admin/Alldata; Home only stores it, so it names no fields.
    /// </summary>
    public class AdminAllData
    {
    }

    /// <summary>
    /// Reply of Admin/ApkVersion: AppVersionURL holds the school menu as a JSON list of
    /// ApplicationSchoolMenu; ReferralLinkList the links by category; RowVersionCode the latest
    /// version code, which Home hands to FirebaseEvents with the rest.
    /// </summary>
    public class MemberAppVersion
    {
        public string AppVersionURL { get; set; }
        public List<ApplicationSchoolMenu> ReferralLinkList { get; set; }
        public string AppVersionURLInfo { get; set; }
        public string AppVersionURLInstall { get; set; }
        public int RowVersionCode { get; set; }
        public string RowVersionURL { get; set; }
        public int UpdateAlertDaysCount { get; set; }
        public int InActiveDays { get; set; }
        public string MarketURL { get; set; }
    }

    /// <summary>
    /// A menu item sent by the server: NAVIGATION_PAGE_CATEGORY_ID says what a tap opens.
    /// </summary>
    public class ApplicationSchoolMenu
    {
        public string NAME { get; set; }
        public string URL { get; set; }
        public string NAVIGATION_PAGE_CATEGORY_ID { get; set; }
        public string APP_DISPLAY_CATEGORY { get; set; }
        public int reference_category_id { get; set; }
    }

    /// <summary>
    /// Values of ApplicationSchoolMenu.NAVIGATION_PAGE_CATEGORY_ID. Nothing here gives the
    /// server's values, so each constant holds its own name.
    /// </summary>
    public static class NavigationPageCategory
    {
        public const string GMRT_REGISTRATION_INDIVIDUAL = "GMRT_REGISTRATION_INDIVIDUAL";
        public const string GMRT_REGISTRATION_INSTITUTE = "GMRT_REGISTRATION_INSTITUTE";
        public const string NAVIGATE_TO_WEBSITE = "NAVIGATE_TO_WEBSITE";
        public const string BLIND_STUDENT = "BLIND_STUDENT";
        public const string DEAF_STUDENT = "DEAF_STUDENT";
        public const string PRESCHOOL = "PRESCHOOL";
        public const string WEB_INSTALL = "WEB_INSTALL";
    }

    /// <summary>
    /// Values of ApplicationSchoolMenu.APP_DISPLAY_CATEGORY for individual registrations; each
    /// constant holds its own name, as above.
    /// </summary>
    public static class GMRT_REGISTRATION_TYPE
    {
        public const string BLIND_SINGLE_HADED_PARAAMARSH = "BLIND_SINGLE_HADED_PARAAMARSH";
        public const string DEAF_SINGEL_HANDS_ANARPAN = "DEAF_SINGEL_HANDS_ANARPAN";
    }
}

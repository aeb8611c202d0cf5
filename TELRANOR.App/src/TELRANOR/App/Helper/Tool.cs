using System.Text.Json;
using MonkeyCache.FileStore;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Models.DataModels;

namespace TELRANOR.BizLogics.BLogic
{
    /// <summary>
    /// The larger program's helpers that Home calls, done with this app's own state: the signed-in
    /// member (App.Member), the error log (ExceptionLog) and MAUI's connectivity and app info.
    /// </summary>
    public static class Tool
    {
        /// <summary>
        /// True for the staff whose menus Home fills from Core's SchoolMenu (school staff, roles 18
        /// to 22; Telecaller, 38; ScholarImplementation, 39): Home keeps their menus and does not
        /// load the server's menu for them.
        /// </summary>
        public static bool IsDataCollector()
        {
            long roleId = GetMemberRoleId();
            return (roleId >= 18 && roleId <= 22) || roleId == (long)TELRANOR.Core.Enum.Lists.Role.Telecaller || roleId == (long)TELRANOR.Core.Enum.Lists.Role.ScholarImplementation;
        }

        public static Task<bool> ExceptionHandler(Exception ex, string functionName)
        {
            ex.SaveErrorLog(TELRANOR.App.App.Member, functionName);
            return Task.FromResult(true);
        }

        /// <summary>
        /// 0 when nobody is signed in.
        /// </summary>
        public static long GetMemberRoleId()
        {
            return TELRANOR.App.App.Member?.SelectedStudent?.Role?.RoleId ?? 0;
        }

        public static long GetMemberID()
        {
            return TELRANOR.App.App.Member?.MemberId ?? 0;
        }

        public static string GetVersionCode()
        {
            return AppInfo.Current.BuildString;
        }

        public static Task<T> DeserializeStringToClass<T>(string json)
        {
            return Task.FromResult(JsonSerializer.Deserialize<T>(json));
        }

        public static class DataBase
        {
            public static NetworkAccess InternetConnectionStatus()
            {
                return Connectivity.Current.NetworkAccess;
            }
        }
    }

    /// <summary>
    /// GET requests on the API, as Core's repositories make them: the path is relative to
    /// Setting.apiURI and the reply body is returned as it comes.
    /// </summary>
    public static class ApiServices
    {
        public static async Task<string> GetData(string path)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                var response = await httpClient.GetAsync(Setting.apiURI + path);
                return await response.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Nothing here shows another service or what the flag selects, so this is the same GET.
        /// </summary>
        public static Task<string> GetDataFromCreator(string path, bool flag = true)
        {
            return GetData(path);
        }
    }

    /// <summary>
    /// Local copies of the data Home downloads for data collectors, kept in the app's cache
    /// (MonkeyCache's Barrel, as the pages keep theirs) as JSON for a week.
    /// </summary>
    public static class geodbhelper
    {
        public static class SQLITE_BLSTATE
        {
            public static Task<int> SaveDistrictAsync(List<District> districts)
            {
                Barrel.Current.Add("AllDistricts", JsonSerializer.Serialize(districts), TimeSpan.FromDays(7));
                return Task.FromResult(districts.Count);
            }

            public static Task SaveAdminDataAsync(AdminAllData adminAllData)
            {
                Barrel.Current.Add("AdminAllData", JsonSerializer.Serialize(adminAllData), TimeSpan.FromDays(7));
                return Task.CompletedTask;
            }
        }
    }
}

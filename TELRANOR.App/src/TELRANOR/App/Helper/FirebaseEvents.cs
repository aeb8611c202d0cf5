using TELRANOR.App.Views;

namespace TELRANOR.BizLogics.BLogic
{
    /// <summary>
    /// The larger program's class that Home hands the Admin/ApkVersion reply to, with only the
    /// members Home calls: LTT opens UpdateMessage when the server's version code is above the
    /// app's own (Tool.GetVersionCode).
    /// </summary>
    public class FirebaseEvents
    {
        public string AppVersionURLInfo { get; set; }
        public string AppVersionURLInstall { get; set; }
        public int VersionCode { get; set; }
        public string VersionURL { get; set; }
        public int UpdateAlertDaysCount { get; set; }
        public int InActiveDays { get; set; }
        public string MarketURL { get; set; }

        /// <summary>
        /// Home passes true; nothing here shows what false would change, so the flag is not read.
        /// </summary>
        public Task LTT(bool isAppStart)
        {
            if (VersionCode <= int.Parse(Tool.GetVersionCode()))
                return Task.CompletedTask;
            return Shell.Current.Navigation.PushModalAsync(new UpdateMessage());
        }
    }
}

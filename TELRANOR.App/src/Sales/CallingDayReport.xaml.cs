/*
 * Shows a calling day report for one date as two lists, one from GetCallerDayReport and one from
 * GetCallerDayReportStatuswise, both requested with the signed-in member's security key. The date
 * key is set to today on appearing and replaced whenever the picker changes, and each change
 * refetches both lists.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.Sales
{
    public partial class CallingDayReport : ContentPage
    {
        List<CallLog> lstLog = new List<CallLog>();
        List<CallLog> lstStatusLog = new List<CallLog>();
        CallLog log = new CallLog();
        /// <summary>
        /// Date key in year-month-day form with zero-padded parts, so month 3 and day 7 give
        /// "-03-07".
        /// </summary>
        string currentDate = "";
        public CallingDayReport()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            currentDate = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString("d2") + "-" + DateTime.Now.Day.ToString("d2");
            pickDate.Date = DateTime.Now;
            LoadAttendanceData();
        }

        /// <summary>
        /// The requests run one after the other, and any exception is logged here rather than
        /// escaping the async void. If the first request fails, the status-wise list keeps its old
        /// items.
        /// </summary>
        private async void LoadAttendanceData()
        {
            try
            {
                lstLog = await log.GetCallerDayReport(App.Member.SecurityKey, currentDate);
                cvLog.ItemsSource = lstLog;


                lstStatusLog = await log.GetCallerDayReportStatuswise(App.Member.SecurityKey, currentDate);
                cvDailyStatusLog.ItemsSource = lstStatusLog;
            }
            catch (Exception ex)
            {
                ExceptionLog.SaveErrorLog(ex, App.Member, "CallingDayReport.LoadAttendanceData");
            }
        }

        private void pickDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Builds the same padded key from the picked date before reloading.
            currentDate = pickDate.Date.Value.Year.ToString() + "-" + pickDate.Date.Value.Month.ToString("d2") + "-" + pickDate.Date.Value.Day.ToString("d2");
            LoadAttendanceData();
        }

        private void pickFromDate_DateSelected(object sender, DateChangedEventArgs e)
        {

        }
    }
}

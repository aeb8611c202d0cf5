/*
 * Shows today's day-in-history HTML in a web view, with a title in the student's language. The
 * daily content object is read from the MonkeyCache file barrel under the key "DBT" while that
 * entry is unexpired. Otherwise it is fetched from ContentDataService and cached until local
 * midnight. Exceptions are logged rather than shown.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using System.Text.Json;

namespace TELRANOR.App.Views.DailyBrainTonic;

public partial class DayInHistory : ContentPage
{
    ContentDataService contentDataService = new ContentDataService();

    public DayInHistory()
	{
		InitializeComponent();
	}

    protected override void OnAppearing()
    {
        try
        {
            base.OnAppearing();

            // Builds a zero-padded year-month-day string, for example month 3 and day 5 give
            // "-03-05" after the year.
            string currentDate = DateTime.Now.Year + "-" + DateTime.Now.Month.ToString("d2") + "-" + DateTime.Now.Day.ToString("d2");

            TELRANOR.Core.Model.DailyBrainTonic dbt = new TELRANOR.Core.Model.DailyBrainTonic();

            // The key does not include the language, so a cached entry is reused whatever language
            // is selected until it expires.
            if (!MonkeyCache.FileStore.Barrel.Current.IsExpired("DBT"))
            {
                dbt = JsonSerializer.Deserialize<TELRANOR.Core.Model.DailyBrainTonic>(MonkeyCache.FileStore.Barrel.Current.Get<string>("DBT"));
            }
            else
            {
                dbt = contentDataService.GetDBT(App.Member.SecurityKey, currentDate, (int)App.Member.SelectedStudent.Language.LanguageId);

                // Minutes left until midnight. At 18:30, 1110 minutes have passed, so the entry
                // lives for 330 minutes.
                int cacheMinutes = 1440 - (int)DateTime.Now.TimeOfDay.TotalMinutes;
                MonkeyCache.FileStore.Barrel.Current.Add("DBT", JsonSerializer.Serialize(dbt), TimeSpan.FromMinutes(cacheMinutes));
            }

            // Language ids other than Marathi and English leave Title unchanged.
            switch (App.Member.SelectedStudent.Language.LanguageId)
            {
                case (long)TELRANOR.Core.Enum.Lists.Language.Marathi:
                    Title = "आजचे दिनविशेष: " + DateTime.Now.ToShortDateString();
                    break;
                case (long)TELRANOR.Core.Enum.Lists.Language.English:
                    Title = "Today in History: " + DateTime.Now.ToShortDateString();
                    break;
                default:
                    break;
            }

            // A null dbt or DayInHistory throws here, and the catch below logs it.
            wvContent.Source = new HtmlWebViewSource { Html = dbt.DayInHistory.HTMLContent };
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DayInHistory.OnAppearing");
        }
    }
}

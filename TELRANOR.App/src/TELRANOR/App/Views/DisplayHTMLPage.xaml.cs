using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views;

/// <summary>
/// Shows the HTML content named by pageKey (the flyout's gd_services, reach_with_zenrania,
/// become_counsellor, contact). Nothing here gives a page key its own address, so the key names
/// the content file the way DisplayReportTask's task parameter does: pageKey "contact" shows
/// Setting.dnyContentURI + "contact.htm". The content is fetched and shown as KBCategories does.
/// </summary>
[QueryProperty(nameof(pageKey), "pageKey")]
public partial class DisplayHTMLPage : ContentPage
{
    public string pageKey { get; set; }

    public DisplayHTMLPage()
    {
        InitializeComponent();
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            string html = await Helper.Utilities.GetHtmlContentAsync(Setting.dnyContentURI + pageKey + ".htm");

            html = "<!DOCTYPE html><html><head><style>body {overflow: auto;-webkit-overflow-scrolling: touch;}</style></head><body>" + html + "</body></html>";

            wvHtmlPage.Source = new HtmlWebViewSource
            {
                Html = html
            };
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "DisplayHTMLPage.OnAppearing");
        }
    }
}

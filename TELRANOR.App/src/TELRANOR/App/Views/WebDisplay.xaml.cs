namespace TELRANOR.App.Views;

/// <summary>
/// Shows the web page at url under the title name (Home's server menu items).
/// </summary>
public partial class WebDisplay : ContentPage
{
    public WebDisplay(string url, string name)
    {
        InitializeComponent();
        Title = name;
        wvPage.Source = url;
    }
}

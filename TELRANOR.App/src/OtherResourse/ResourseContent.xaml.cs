/*
 * Lists one category's resource items: the constructor labels the page with the category, each
 * appearance fetches its items using the member's security key, the search bar narrows the cached
 * list, and selecting an item opens its file in the browser.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Resourse;

namespace TELRANOR.App.Views.OtherResourse;

public partial class ResourseContent : ContentPage
{
    TELRANOR.Core.Model.Resourse.ResourseCategory category = new TELRANOR.Core.Model.Resourse.ResourseCategory();
    TELRANOR.Core.Model.Resourse.ResourseContent content = new TELRANOR.Core.Model.Resourse.ResourseContent();
    List<TELRANOR.Core.Model.Resourse.ResourseContent> lstContent = new List<TELRANOR.Core.Model.Resourse.ResourseContent>();

    public ResourseContent(TELRANOR.Core.Model.Resourse.ResourseCategory category)
    {
        InitializeComponent();
        this.category = category;
        this.lblResourceCategory.Text = category.CategoryName;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // This runs on every appearance, including a return from the browser, so the list is
            // refetched; lstContent holds the unfiltered result that search reads. If the fetch
            // throws, the error is logged and the view keeps its previous items.
            lstContent = await content.GetResourseByCategoryId(App.Member.SecurityKey, category.CategoryId);
            this.cvContent.ItemsSource = lstContent;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ResourseContent.OnAppearing");
        }

    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Typing alone never filters, so clearing the box is what restores the full list.
        if (string.IsNullOrWhiteSpace(e.NewTextValue)) this.cvContent.ItemsSource = lstContent;
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // Filters only when search is pressed. Item names and the query are lowered before matching.
        this.cvContent.ItemsSource = lstContent.Where(list => list.ContentName.ToLower().Contains(sbSearch.Text.ToLower()));

    }

    private async void cvContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var tappedItem = e.CurrentSelection.FirstOrDefault() as TELRANOR.Core.Model.Resourse.ResourseContent;
        if (tappedItem == null) return;
        // The URL is plain concatenation of the base setting and FileName, so any separator must
        // come from one of them.
        await Browser.OpenAsync(new Uri(Setting.resourseURI + tappedItem.FileName), BrowserLaunchMode.SystemPreferred);
    }
}

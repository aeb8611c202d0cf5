/*
 * Lists the resource contents of one category, lets the user filter them by name, and opens the
 * chosen item's file in the system browser. The constructor keeps the category and shows its name.
 * Each time the page appears, the list is fetched again for that category's id and bound to the
 * collection view. Searching binds a filtered view of that list, and clearing the search box binds
 * the full list again.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Resourse;

namespace TELRANOR.App.Views.ALVANEXResources;

public partial class ALVANEXResourseContent : ContentPage
{
    ResourseCategory category = new ResourseCategory();
    ResourseContent content = new ResourseContent();

    List<ResourseContent> lstContent = new List<ResourseContent>();
    public ALVANEXResourseContent(ResourseCategory category)
    {
        InitializeComponent();

        this.category = category;
        lblResourceCategory.Text = category.CategoryName;
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Runs on every appearance. If the fetch throws, lstContent keeps its earlier value
            // and the error is only logged.
            lstContent = await content.GetALVANEXResourseByCategoryId(category.CategoryId);

            cvContent.ItemsSource = lstContent;
        }
        catch (Exception Ex)
        {
            ExceptionLog.SaveErrorLog(Ex, App.Member, "ALVANEXResourseContent.OnAppearing");
        }
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Text that is not blank changes nothing here. Filtering waits for the search button, and
        // only emptying the box restores the full list.
        if (String.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvContent.ItemsSource = lstContent;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The search text and the names are lowercased, so the match is case-insensitive.
        cvContent.ItemsSource = lstContent.Where(list => list.ContentName.ToLower().Contains((sbSearch.Text ?? string.Empty).ToLower()));
    }

    private async void cvContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var currentSelection = e.CurrentSelection.FirstOrDefault() as ResourseContent;
        if (currentSelection == null)
            return;
        // The file name is appended straight onto Setting.resourseURI, so any path separator must
        // already be in one of the two strings.
        await Browser.OpenAsync(Setting.resourseURI + currentSelection.FileName, BrowserLaunchMode.SystemPreferred);
    }
}

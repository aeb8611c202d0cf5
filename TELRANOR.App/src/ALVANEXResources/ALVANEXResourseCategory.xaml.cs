/*
 * Loads resource categories into a collection view whenever the page appears. It filters them by
 * name when search is pressed and opens a content page for the tapped category. The full list
 * stays in lstCategory, so clearing the search box restores it without another load.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Resourse;
using System.Linq;
using Microsoft.Maui.Controls;

namespace TELRANOR.App.Views.ALVANEXResources;

public partial class ALVANEXResourseCategory : ContentPage
{
    ResourseCategory category = new();
    List<ResourseCategory> lstCategory = new();
    public ALVANEXResourseCategory()
    {
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Runs again on every appearance, including the return from a content page; a failure
            // is logged and leaves the previously shown list in place.
            lstCategory = await category.GetALVANEXResourseCategory();
            cvCategory.ItemsSource = lstCategory;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, nameof(ALVANEXResourseCategory) + "." + nameof(OnAppearing));
        }
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Only an emptied box resets the list; other typing waits for the search button.
        if(string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvCategory.ItemsSource = lstCategory;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The typed text is lowercased, so matching it against lowercased CategoryName is
        // case-insensitive; the empty fallback makes Contains match every subject.
        var searchText = (sbSearch.Text ?? string.Empty).ToLower();
        cvCategory.ItemsSource=
                from list in lstCategory
                where list.CategoryName.ToLower().Contains(searchText)
                select list;
    }

    private async void cvCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Null when the selection is cleared; nothing is pushed then.
        var selectedCategory = e.CurrentSelection.FirstOrDefault() as ResourseCategory;
        if (selectedCategory == null)
            return;
        // Each selection pushes a new page and passes the chosen category to its constructor.
        await Navigation.PushAsync(new ALVANEXResourseContent(selectedCategory));
    }
}

/*
 * Loads resource categories into a collection view every time the page appears, filters them by
 * search text and opens a content page for the chosen category. The loaded list is kept in a
 * field: search filtering reads it and clearing the search box restores it.
 */
using TELRANOR.Core.Helper;
using Model = TELRANOR.Core.Model.Resourse;
using Core = TELRANOR.Core;
using TELRANOR.Core;

namespace TELRANOR.App.Views.OtherResourse;

public partial class ResourseCategory : ContentPage
{
    
    TELRANOR.Core.Model.Resourse.ResourseCategory category = new TELRANOR.Core.Model.Resourse.ResourseCategory();
    List<TELRANOR.Core.Model.Resourse.ResourseCategory> lstCategory = new List<TELRANOR.Core.Model.Resourse.ResourseCategory>();
    public ResourseCategory()
    {
        InitializeComponent();
    }
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // If loading throws, the error is logged and the previous list and view stay as they
            // were.
            lstCategory = await category.GetResourseCategory();
            cvCategory.ItemsSource = lstCategory;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ResourseCategory.OnAppearing");
        }
    }
    
    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Only clearing the text resets the view; other text keeps the current filter until search
        // is pressed.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvCategory.ItemsSource = lstCategory;
        }
        
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // Search compares the lowercased name with the lowercased typed text, so matching ignores
        // case. An empty search text matches every category.
        cvCategory.ItemsSource = lstCategory.Where(list => list.CategoryName.ToLower().Contains(sbSearch.Text.ToLower())).ToList();
    }

    private async void cvCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selectedItem = e.CurrentSelection.FirstOrDefault() as TELRANOR.Core.Model.Resourse.ResourseCategory;
        // The page is pushed onto the stack, so returning here runs OnAppearing again and reloads
        // the categories.
        await this.Navigation.PushAsync(new ResourseContent(selectedItem));
        
    }
}

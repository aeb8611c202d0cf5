/*
 * Lists schools that have at least one project, six per page, with back and next buttons and a
 * search bar. Each time the page appears, it reloads the schools, drops those with no projects and
 * returns to the first page. displyItemFrom and displyItemTo hold the current page as a start
 * index and an exclusive end. The buttons move that range, and DisplayItems turns it into the
 * shown slice and the status text. A search shows all matches at once, and clearing the search
 * goes back to page one.
 */
using TELRANOR.Core.Model.ScienceExhibition;
using Microsoft.Maui.Controls.Shapes;
using System.Linq;
using System.Net.Mail;

namespace TELRANOR.App.Views.ScienceExhibition;

public partial class SchoolProjectListing : ContentPage
{
    private List<SchoolReg> lstSchool = new List<SchoolReg>();
    private SchoolReg school = new SchoolReg();
    private int displyItemFrom;
    private int displyItemTo;
    /// <summary>
    /// Page size, used by DisplayItems and by both paging handlers as their step.
    /// </summary>
    private int onePageItems = 6;
    public SchoolProjectListing()
	{
		InitializeComponent();
	}

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        displyItemFrom = 0;
        displyItemTo = onePageItems;
        lstSchool = await school.GetAllSchool();
        // The list is filtered once here, so paging counts only schools that have projects.
        lstSchool = lstSchool.Where(s => s.ProjectCount > 0).ToList();
        DisplayItems();
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Clearing the box restores the first page of the full list.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            displyItemFrom = 0;
            displyItemTo = onePageItems;
            DisplayItems();
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The search text is lowercased, matching the ToLower on both fields.
        // Results are shown whole and sorted by name, not paged.
        cvSchoolList.ItemsSource = lstSchool.Where(s => s.ProjectCount > 0).ToList()
            .Where(list => list.SchoolName.ToLower().Contains(sbSearch.Text.ToLower())
            || list.SchoolTown.ToLower().Contains(sbSearch.Text.ToLower())).OrderBy(x => x.SchoolName).ToList();
    }


    private void cvSchoolList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {

    }

    private async void ibSchoolProject_Clicked(object sender, EventArgs e)
    {
        // Each row's button carries that row's SchoolReg as its CommandParameter.
        var selectedSchool = (sender as ImageButton).CommandParameter as SchoolReg;
        await Navigation.PushAsync(new ProjectBySchool(selectedSchool));
    }

    private void DisplayItems()
    {
        // count starts as a full page and shrinks only on the last page.
        var count = onePageItems;
        // Six or fewer schools fit on one page, so the paging controls are hidden.
        if(lstSchool.Count <= count)
        {
            slPaging.IsVisible = false;
            cvSchoolList.ItemsSource = lstSchool;

            return;
        }

        slPaging.IsVisible = true;
        if (displyItemFrom == 0)
        {
            btnBack.IsEnabled = false;
        }
        else
        {
            btnBack.IsEnabled = true;
        }
        if (displyItemTo >= lstSchool.Count)
        {
            btnNext.IsEnabled = false;
            // Shortens the last page. With 14 schools and displyItemTo at 18, count becomes 14 -
            // (18 - 6) = 2, so items 13 to 14 are shown.
            count = lstSchool.Count - (displyItemTo - count);
            displyItemTo = lstSchool.Count;
        }
        else
        {
            btnNext.IsEnabled = true;
        }
        lblPagingStatus.Text = "From " + (displyItemFrom + 1).ToString() + " to " + displyItemTo.ToString() + " out of " + lstSchool.Count.ToString();
        cvSchoolList.ItemsSource = null;
        // GetRange throws on an invalid range, so the range is checked first and the whole list is
        // shown otherwise.
        if (displyItemFrom >= 0 && displyItemFrom < lstSchool.Count && count >= 0 && displyItemFrom + count <= lstSchool.Count)
        {
            var schoolList = lstSchool.GetRange(displyItemFrom, count);
            cvSchoolList.ItemsSource = schoolList;
        }
        else
        {
            cvSchoolList.ItemsSource = lstSchool;
        }
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom -= onePageItems;
        // After a short last page, displyItemTo is not a multiple of six. For example, 14 has
        // remainder 2 and becomes 12, the end of the previous full page.
        var remainder = displyItemTo % onePageItems;
        if (remainder == 0)
        {
            displyItemTo -= onePageItems;
        }
        else
        {
            displyItemTo -= remainder;
        }
        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        // The end may pass the list's length here; DisplayItems clamps it.
        displyItemFrom += onePageItems;
        displyItemTo += onePageItems;
        DisplayItems();
    }
}

/*
 * Loads science exhibition projects, points each one's cover image at a media path, and shows them
 * nine at a time in a collection view with Back and Next buttons. OnAppearing resets paging to the
 * first page before fetching, and DisplayItems then shows the page named by displyItemFrom and
 * displyItemTo, which the button handlers move. Search shows all matching projects without paging.
 * Clearing the search box shows the whole list. Selecting or rating a project opens the review
 * page, and sharing hands the project to Utilities.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Model.ScienceExhibition;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class ProjectListing : ContentPage
{
    /// <summary>
    /// Zero-based index of the first project on the current page.
    /// </summary>
    int displyItemFrom;
    /// <summary>
    /// Exclusive end index of the page, which is also the one-based number of the last item shown
    /// in the status label.
    /// </summary>
    int displyItemTo;
    int onePageItems = 9;
    Utilities utilities = new Utilities();

    List<ScienceProject> lstProject = new List<ScienceProject>();
    List<ScienceProject> lstDisplayProject = new List<ScienceProject>();
    List<ProjectGroup> lstGroup = new List<ProjectGroup>();
    ScienceProject scienceProject = new ScienceProject();
    public ProjectListing()
    {
        InitializeComponent();
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        displyItemFrom = 0;
        displyItemTo = onePageItems;
        lstProject = await scienceProject.GetVGProjectsByGroupId();
        foreach (var data in lstProject)
        {
            // A non-empty CoverImage is replaced by a file named after ProjectNo plus "c.jpg". An
            // empty one falls back to the shared coverimage.jpg.
            if (data.CoverImage != "")
            {
                data.CoverImage = Core.Model.Setting.vidnyanGangaMedia + data.ProjectNo.ToString() + "c.jpg";
            }
            else
            { data.CoverImage = Core.Model.Setting.vidnyanGangaMedia + "coverimage.jpg"; }
        }

        DisplayItems();
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            // Restores the full, unpaged list once the search text is cleared.
            cvSEVideos.ItemsSource = lstProject;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        lstDisplayProject.Clear();

        // Matching is case-insensitive: each field and the search text are lowercased before
        // comparison.
        lstDisplayProject = lstProject
            .Where(list => list.ProjectTitle.ToLower().Contains(sbSearch.Text.ToLower()) || list.SchoolReg.SchoolName.ToLower().Contains(sbSearch.Text.ToLower())
                || list.lstParticipant.Where(c => c.FullName.ToLower().Contains(sbSearch.Text.ToLower())).ToList().Count > 0 || list.ProjectNo.ToString().Contains(sbSearch.Text))
                .ToList();

        cvSEVideos.ItemsSource = lstDisplayProject;
    }

    private async void cvSEVideos_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var projetcInfo = e.CurrentSelection.FirstOrDefault() as ScienceProject;
        await Navigation.PushAsync(new ProjectInfoForReview(projetcInfo, ""));
    }

    private async void btnRateProject_Clicked(object sender, EventArgs e)
    {
        var com = sender as Button;
        ScienceProject scienceProject = com.CommandParameter as ScienceProject;
        await Navigation.PushAsync(new ProjectInfoForReview(scienceProject, ""));
    }

    private async void ibShareProject_Clicked(object sender, EventArgs e)
    {
        var com = sender as Button;
        ScienceProject scienceProject = com.CommandParameter as ScienceProject;
        await utilities.ShareVGScienceExhibitionProject(scienceProject);
    }

    #region Pagination

    void DisplayItems()
    {
        int displyItem = onePageItems;
        // With nine or fewer projects the pager is hidden and every project is shown.
        if (lstProject.Count <= displyItem)
        {
            slPaging.IsVisible = false;
            cvSEVideos.ItemsSource = lstProject;
            return;
        }

        slPaging.IsVisible = true;

        if (displyItemFrom == 0)
        { btnBack.IsEnabled = false; }
        else
        { btnBack.IsEnabled = true; }
        if (displyItemTo >= lstProject.Count)
        {
            btnNext.IsEnabled = false;
            // On the last page the slice is shortened. For example, with 20 projects and a page
            // from 18 to 27, displyItem becomes 20 - (27 - 9) = 2, the end becomes 20, and the
            // label reads "From 19 to 20 out of 20".
            displyItem = lstProject.Count - (displyItemTo - displyItem);
            displyItemTo = lstProject.Count;
        }
        else
        { btnNext.IsEnabled = true; }


        lblPagingStatus.Text = "From " + (displyItemFrom + 1).ToString() + " to " + displyItemTo.ToString() + " out of " + lstProject.Count.ToString();

        cvSEVideos.ItemsSource = null;
        // If the computed range would fall outside the list, the whole list is shown instead of
        // calling GetRange.
        if (displyItemFrom >= 0 && displyItemFrom < lstProject.Count && displyItem >= 0 && displyItemFrom + displyItem <= lstProject.Count)
        {
            List<ScienceProject> lstDisplayItems = lstProject.GetRange(displyItemFrom, displyItem);
            cvSEVideos.ItemsSource = lstDisplayItems;
        }
        else
        {
            cvSEVideos.ItemsSource = lstProject;
        }

    }
    private void btnNext_Clicked(object sender, EventArgs e)
    {
        displyItemFrom = displyItemFrom + onePageItems;
        displyItemTo = displyItemTo + onePageItems;

        DisplayItems();
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom = displyItemFrom - onePageItems;

        // Undoes the clamping at the list's end. With the end at 20, rem is 2 and the end becomes
        // 18. With an unclamped end of 27, rem is 0 and the end drops by a full page to 18.
        int rem = displyItemTo % onePageItems;
        if (rem == 0)
            displyItemTo = displyItemTo - onePageItems;
        else
            displyItemTo = displyItemTo - rem;
        DisplayItems();
    }
    #endregion

}

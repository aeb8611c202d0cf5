/*
 * Lists the science exhibition projects of one chosen group, six to a page, with search, rating
 * and sharing. OnAppearing loads the groups into the picker and selects the first, and the
 * picker's change handler loads that group's projects into lstProject, sets their cover image
 * paths and draws the first page. Back and Next shift the shared window
 * displyItemFrom..displyItemTo by six and call DisplayItems again. Search filters the whole
 * lstProject and shows every match at once, outside the paging window.
 */
namespace TELRANOR.App.Views.ScienceExhibition;
using TELRANOR.App.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.ScienceExhibition;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProjectListing : ContentPage
{
    Utilities utilities = new Utilities();
	List<ScienceProject> lstProject = new List<ScienceProject>();
    List<ScienceProject> lstDisplayProject = new List<ScienceProject>();
    List<ProjectGroup> lstGroup = new List<ProjectGroup>();
    ScienceProject scienceProject = new ScienceProject();
    /// <summary>
    /// Start index of the current page; together with displyItemTo it forms a half-open window, so
    /// the label shows displyItemFrom + 1 to displyItemTo.
    /// </summary>
    int displyItemFrom;
    int displyItemTo;
	int onePageItems = 6;
    public ProjectListing()
	{
		InitializeComponent();
	}

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        displyItemFrom = 0;
        displyItemTo = onePageItems;
        lstGroup = (await new ProjectGroup().GetAllProjectGroup());
        pickGroup.ItemsSource = lstGroup.Select(x => x.GroupName).ToArray();
        // Setting the index raises pickGroup_SelectedIndexChanged when it changes, which loads the
        // projects for this first group.
        pickGroup.SelectedIndex = 0;
    }

    void sbSearch_TextChanged(System.Object sender, Microsoft.Maui.Controls.TextChangedEventArgs e)
    {
        // Emptying the search box restores the full project list.
        if(string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvSEVideos.ItemsSource = lstProject;
        }
    }

    void sbSearch_SearchButtonPressed(System.Object sender, System.EventArgs e)
    {
        lstDisplayProject.Clear();
        // The search text is lower-cased and compared against lower-cased fields.
        lstDisplayProject = lstProject.Where(list =>
                                                list.ProjectTitle.ToLower().Contains(sbSearch.Text.ToLower()) ||
                                                list.SchoolReg.SchoolName.ToLower().Contains(sbSearch.Text.ToLower()) ||
                                                list.lstParticipant.Where(c => c.FullName.ToLower().Contains(sbSearch.Text.ToLower())).ToList().Count > 0 ||
                                                list.ProjectNo.ToString().Contains(sbSearch.Text)
                                             ).ToList();

        cvSEVideos.ItemsSource = lstDisplayProject;

    }

    void cvSEVideos_SelectionChanged(System.Object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs e)
    {
    }

    async void btnRateProject_Clicked(System.Object sender, System.EventArgs e)
    {
        // CommandParameter carries the project bound to the row whose button was pressed.
        var x = (sender as Button).CommandParameter as ScienceProject;
        await Navigation.PushAsync(new ProjectInfoForReview(x, ""));
    }

    async void pickGroup_SelectedIndexChanged(System.Object sender, System.EventArgs e)
    {
        // With no selection the first group is loaded.
        if (pickGroup.SelectedIndex == -1)
        {
            lstProject = await scienceProject.GetProjectsByGroupId(lstGroup[0].GroupId);
        }
        else
        {
            lstProject = await scienceProject.GetProjectsByGroupId(lstGroup[pickGroup.SelectedIndex].GroupId);
        }

        foreach (var item in lstProject)
        {
            // A non-empty stored value means the project has its own cover, named from its number,
            // so project 42 gets the media base plus "42c.jpg". An empty value gets the shared
            // default image.
            if (item.CoverImage != "")
            {
                item.CoverImage = Setting.scienceExhibitionMedia + item.ProjectNo.ToString() + "c.jpg";
            }
            else
            {
                item.CoverImage = Setting.scienceExhibitionMedia + "coverimage.jpg";
            }

        }

        // A new group always starts on its first page.
        displyItemFrom = 0;
        displyItemTo = onePageItems;
        DisplayItems();
    }

    async void ibShareProject_Clicked(System.Object sender, System.EventArgs e)
    {
        var x = (sender as Button).CommandParameter as ScienceProject;
        await utilities.ShareScienceExhibitionProject(x);
    }

    void DisplayItems()
    {
        int itemsToDisplay = onePageItems;
        // Six or fewer projects fit on one page, so the paging bar is hidden and all are shown.
        if (lstProject.Count <= itemsToDisplay)
        {
            slPaging.IsVisible = false;
            cvSEVideos.ItemsSource = lstProject;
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

        if (displyItemTo >= lstProject.Count)
        {
            btnNext.IsEnabled = false;
            // On the last page itemsToDisplay becomes the count left. With 14 projects and the
            // window 12..18, pageStart is 12 and itemsToDisplay is 2, so rows 13 to 14 show and
            // displyItemTo is clamped to 14.
            var pageStart = displyItemTo - itemsToDisplay;
            itemsToDisplay = lstProject.Count - pageStart;
            displyItemTo = lstProject.Count;
        }
        else
        {
            btnNext.IsEnabled = true;
        }

        lblPagingStatus.Text = "From " + (displyItemFrom + 1) + " to " + (displyItemTo) + " out of " + lstProject.Count;
        cvSEVideos.ItemsSource = null;
        // GetRange throws if the range runs past the list, so any window that does not fit falls
        // back to the whole list. With 14 projects and window 6..12, rows 7 to 12 are shown.
        if (displyItemFrom >= 0 && displyItemFrom < lstProject.Count && itemsToDisplay >= 0 && displyItemFrom + itemsToDisplay <= lstProject.Count)
        {
            List<ScienceProject> pageProjects = new List<ScienceProject>();
            pageProjects = lstProject.GetRange(displyItemFrom, itemsToDisplay);

            cvSEVideos.ItemsSource = pageProjects;
        }
        else
        {
            cvSEVideos.ItemsSource = lstProject;
        }
    }

    void btnBack_Clicked(System.Object sender, System.EventArgs e)
    {
        displyItemFrom -= onePageItems;
        // A clamped last page leaves displyItemTo off a multiple of six. With 14 projects,
        // remainder is 2, so Back gives 8..12; an unclamped 12..18 gives 6..12.
        int remainder = displyItemTo % onePageItems;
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

    void btnNext_Clicked(System.Object sender, System.EventArgs e)
    {
        // Next is disabled on the last page, so this step only runs while more rows remain.
        displyItemFrom += onePageItems;
        displyItemTo += onePageItems;
        DisplayItems();
    }
}

/*
 * Shows the selected student's assessment and activity levels as a list paged nine at a time, and
 * opens the matching page when a level is tapped. Each time the page appears, it reloads the
 * levels into lstUserLevel. The status, subject and chapter pickers each rebuild lstDisplayLevel
 * from that full list and reset the displyItemFrom/displyItemTo window to the first page.
 * DisplayItems then turns lstDisplayLevel and that window into the shown items, paging label and
 * Back/Next states, so every filter or paging change must set those fields before calling it.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using Microsoft.Maui.Controls.Xaml;
using System.Collections.Generic;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Marketing;
using TELRANOR.App.Views.Sales;
using Microsoft.Maui.Controls;

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AssessmentHome : ContentPage
{
	/// <summary>
	/// Start index of the current page in lstDisplayLevel, inclusive; the handlers only ever set it
	/// to 0 or move it by onePageItems.
	/// </summary>
	int displyItemFrom;
	/// <summary>
	/// End of the current page, exclusive; normally from plus onePageItems, but DisplayItems clamps
	/// it to the list count on a partial last page, which btnBack_Clicked has to undo.
	/// </summary>
	int displyItemTo;
	/// <summary>
	/// Page size used by every paging calculation in this page.
	/// </summary>
	int onePageItems =9;
	/// <summary>
	/// userLevel, subject and syllabusChapter only serve to call their fetching methods; the
	/// results are kept in the list fields.
	/// </summary>
	UserLevel userLevel = new UserLevel();
	/// <summary>
	/// Full level list from the last load; the filters read from it and never change it.
	/// </summary>
	List<UserLevel> lstUserLevel = new List<UserLevel>();
	/// <summary>
	/// List being paged; in the all-status case it is the same list object as lstUserLevel.
	/// </summary>
	List<UserLevel> lstDisplayLevel = new List<UserLevel>();
	Order order = new Order();
	List<Order> orders = new List<Order>();
	/// <summary>
	/// Kept in picker order, so pickSubject.SelectedIndex indexes straight into it.
	/// </summary>
	List<Subject> lstSubject = new List<Subject>();
	Subject subject = new Subject();
	SyllabusChapter syllabusChapter=new SyllabusChapter();
	List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
	public AssessmentHome()
	{
		InitializeComponent();
		// The order of these five entries must match cases 0 to 4 in
		// pickAssessmentType_SelectedIndexChanged, which chooses a filter by index.
		pickAssessmentType.Items.Clear();
		pickAssessmentType.Items.Add("All Assessments");
		pickAssessmentType.Items.Add("Completed Assessments");
		pickAssessmentType.Items.Add("Incompleted Assessments");
		pickAssessmentType.Items.Add("New Assessments");
        pickAssessmentType.Items.Add("Incompleted Activities");
        pickAssessmentType.SelectedIndex = 0;
    }
	protected override async void OnAppearing()
	{
        base.OnAppearing();

        // Every return to the page starts again on the first page.
        displyItemFrom = 0;
        displyItemTo = onePageItems;
        try
		{
            // The list returned here is replaced by the next call, so only
            // GetUserGalravoAssignmentLevels decides which levels are shown.
            lstUserLevel = await userLevel.GenerateUserLevel(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId, App.Member.SelectedStudent.SchoolDivision.DivisionId);
             lstUserLevel = await userLevel.GetUserGalravoAssignmentLevels(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);

            // The reloaded list is shown through the status filter the picker still shows.
            pickAssessmentType_SelectedIndexChanged(pickAssessmentType, EventArgs.Empty);

            // The subject and chapter filters appear only with 25 or more levels; with fewer, only
            // the status picker is offered.
            if (lstUserLevel.Count < 25)
            {
                slLevelFilter.IsVisible = false;
            }
            else
            {
                slLevelFilter.IsVisible = true;
                string jsonStr = "";
                // Subjects depend on class, board and medium, so the cache key joins those three
                // ids; a cached copy is reused for seven days before the service is called again.
                string storeKey = "GalravoSubject" + App.Member.SelectedStudent.SchoolClass.ClassId + App.Member.SelectedStudent.SchoolBoard.BoardId + App.Member.SelectedStudent.LearningMedium.LearningMediumId;
                if (!MonkeyCache.FileStore.Barrel.Current.IsExpired(storeKey))
                {
                    jsonStr = MonkeyCache.FileStore.Barrel.Current.Get<string>(storeKey);
                    lstSubject = System.Text.Json.JsonSerializer.Deserialize<List<Subject>>(jsonStr);
                }
                else
                {
                    lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, App.Member.SelectedStudent.SchoolClass.ClassId, App.Member.SelectedStudent.SchoolBoard.BoardId, App.Member.SelectedStudent.LearningMedium.LearningMediumId);
                    MonkeyCache.FileStore.Barrel.Current.Add(storeKey, System.Text.Json.JsonSerializer.Serialize(lstSubject), TimeSpan.FromDays(7));
                }

                // The picker holds only names; lstSubject keeps the matching objects at the same
                // indices.
                pickSubject.ItemsSource = lstSubject.Select(x => x.SubjectName).ToArray();


            }
            // Button and hint texts follow the learning medium: ids 1 and 4 share one pair of
            // texts, ids 2 and 3 the other, and any other id leaves the XAML texts as they are.
            switch (App.Member.SelectedStudent.LearningMedium.LearningMediumId)
            {
                case 1:
                case 4:
                    btnMarkChapters.Text = "Mark Learned Chapter";
                    lblFilterMsg.Text = "Filter levels by selecting subject and chapter";
                    break;
                case 2:
                case 3:
                    btnMarkChapters.Text = "शिकवलेला धडा / चॅप्टर मार्क करा";
                    lblFilterMsg.Text = "खालील लेव्हल्स विषय आणि चॅप्टरनुसार फिल्टर करा.";
                    break;
            }
        }
        catch (Exception ex)
		{
			// Any failure while loading is logged and swallowed, so the page stays open with
			// whatever lists were already set.
			ExceptionLog.SaveErrorLog(ex, App.Member, "AssessmentHome.OnAppearing");
		}
	} 
	
	private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
	{
		// An index of -1 means nothing is selected, and the handler then does nothing.
		if(pickSubject.SelectedIndex != -1)
        {
            // Chapters are fetched from the service on every subject choice; they are not cached
            // the way subjects are.
            lstChapter = await syllabusChapter.GetSubjectwiseLearnedChapter(App.Member.SecurityKey, lstSubject[pickSubject.SelectedIndex].SubjectId, App.Member.SelectedStudent.StudentId);
            pickChapter.ItemsSource = lstChapter.Select(x => x.ChapterName).ToArray();
        
            // Filters always start from the full lstUserLevel, so choosing a subject replaces any
            // chapter or status filter rather than narrowing it. The paging window starts again
            // at the first page.
            lstDisplayLevel = lstUserLevel.Where(x => x.Chapter.Subject.SubjectName == pickSubject.SelectedItem.ToString()).ToList();
            displyItemFrom = 0; displyItemTo = onePageItems;

            DisplayItems();
        }
	

    }

	private async void btnSubscribe_Clicked(object sender, EventArgs e)
	{
        if (orders.Count == 0)
        {
            await Navigation.PushAsync(new RateChart());
        }
	}

	private async void cvGalravoMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
        // A cleared selection, or an item that is not a SchoolMenu, gives a null MenuId, which
        // matches no case.
        switch ((e.CurrentSelection.FirstOrDefault() as SchoolMenu)?.MenuId)
        {
            case "Revision":
                await Navigation.PushAsync(new RevisionTestReportPage());
                break;
            case "TeacherChallenge":
                await Navigation.PushAsync(new ChallengeDetail());
                break;
            case "AboutGalravo":

                await Browser.OpenAsync("https://assessments.example/galravo/info.htm", BrowserLaunchMode.SystemPreferred);

                break;
            case "Doubt":
                await Navigation.PushAsync(new DoubtListPage());

                break;
            case "Report":
                await Navigation.PushAsync(new ReportCard(App.Member.SelectedStudent, false));
                break;
        }

        
    }

	private async void cvGalravoLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
        // A null selection returns early, so clearing the selection opens nothing.
        var lvl = e.CurrentSelection.FirstOrDefault() as UserLevel;
        if (lvl == null)
            return;
        // Level type 1 is treated as an assessment: once every question is solved its result page
        // opens, otherwise the test itself opens; every other type opens the activity page.
        if (lvl.LevelType.LevelTypeId == 1)
        {
            if (lvl.TotalQues == lvl.SolvedQues)
            {
                await Navigation.PushModalAsync(new AssessmentResult(lvl.UserLevelId, null));
            }
            else
            {
                await Navigation.PushModalAsync(new AssessmentPage(lvl.UserLevelId, null));

            }
        }
        else
        {
            await Navigation.PushModalAsync(new ActivityLevelPage(lvl.UserLevelId, null));

        }
        
    }

 
    private async void btnMarkChapters_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushModalAsync(new MarkLearnedChapters(null));
    }

  

    private void pickChapter_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (pickChapter.SelectedIndex != -1)
        {
            // Matches on chapter name alone across all levels, so it ignores the chosen subject
            // and any status filter.
            lstDisplayLevel = lstUserLevel.Where(x => x.Chapter.ChapterName == pickChapter.SelectedItem.ToString()).ToList();
            displyItemFrom = 0; displyItemTo = onePageItems;

            DisplayItems();
        }
    }

    private void pickAssessmentType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (pickAssessmentType.SelectedIndex != -1)
        {
            displyItemFrom = 0; displyItemTo = onePageItems;
            // Each status case keeps the levels whose BackgroundColor string equals one fixed
            // value, so a level's status is read from its colour string.
            switch (pickAssessmentType.SelectedIndex)
            {
                case 0:
                    lstDisplayLevel = lstUserLevel;
                    DisplayItems();

                    break;
                case 1:
                    lstDisplayLevel = lstUserLevel.Where(x => x.BackgroundColor == "#219C90").ToList();
                    DisplayItems();
                    break;
                case 2:
                    lstDisplayLevel = lstUserLevel.Where(x => x.BackgroundColor == "#E9B824").ToList();
                    DisplayItems();
                    break;
                case 3:
                    lstDisplayLevel = lstUserLevel.Where(x => x.BackgroundColor == "#D83F31").ToList();
                    DisplayItems();

                    break;
                case 4:
                    lstDisplayLevel = lstUserLevel.Where(x => x.BackgroundColor == "#FF4500").ToList();
                    DisplayItems();

                    break;
            }


           
        }
    }
    /// <summary>
    /// Renders the page described by displyItemFrom and displyItemTo, and sets the paging controls
    /// to match.
    /// </summary>
    private void DisplayItems()
    {
        cvGalravoLevel.ItemsSource = null;
        var itemsToDisplay = onePageItems;
        // A list that fits on one page is shown whole with paging hidden, whatever the window
        // fields hold.
        if (lstDisplayLevel.Count <= itemsToDisplay)
        {
            slPaging.IsVisible = false;
            cvGalravoLevel.ItemsSource = lstDisplayLevel;
            return;
        }
        else
        {
            slPaging.IsVisible = true;
        }
        // Back is disabled on the first page.
        if (displyItemFrom == 0)
        {
            btnBack.IsEnabled = false;
        }
        else
        {
            btnBack.IsEnabled = true;
        }

        // Next is disabled once the window reaches or passes the end of the list.
        if (displyItemTo >= lstDisplayLevel.Count)
        {
            btnNext.IsEnabled = false;
            // On the last partial page itemsToDisplay becomes the real item count, e.g. 20 items
            // on page three: to=27, itemsToDisplay = 20 - (27 - 9) = 2, so items 18 and 19 are
            // shown and to is clamped to 20.
            itemsToDisplay = lstDisplayLevel.Count - (displyItemTo - itemsToDisplay);

            displyItemTo = lstDisplayLevel.Count;
        }
        else
        {
            btnNext.IsEnabled = true;
        }
        // The label is one-based: from 9 and to 18 over 20 items reads From 10 to 18 out of 20.
        lblPagingStatus.Text = "From " + (displyItemFrom + 1) + " to " + displyItemTo + " out of " + lstDisplayLevel.Count;

        cvGalravoLevel.ItemsSource = null;
        // If the window does not fit inside the list, the whole list is shown instead, so GetRange
        // is never given an out-of-range window.
        if (displyItemFrom >= 0 && displyItemFrom < lstDisplayLevel.Count &&
        itemsToDisplay >= 0 && displyItemFrom + itemsToDisplay <= lstDisplayLevel.Count)
        {
            var pageLevels = lstDisplayLevel.GetRange(displyItemFrom, itemsToDisplay);
            cvGalravoLevel.ItemsSource = pageLevels;
        }
        else
        {
            cvGalravoLevel.ItemsSource = lstDisplayLevel;
        }
    }

    /// <summary>
    /// Steps back one page. On a full page, to is a multiple of nine and drops by nine; on a
    /// clamped last page the remainder is removed instead. For example, from 18 and to 20 give
    /// remainder 2, which leads to from 9 and to 18.
    /// </summary>
    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom = displyItemFrom - onePageItems;
        int remainder = displyItemTo % onePageItems;
        if (remainder == 0)
            displyItemTo = displyItemTo - onePageItems;
        else
            displyItemTo = displyItemTo - remainder;

        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        // Next is enabled only while to is below the count, so the new from still lies inside the
        // list; DisplayItems clamps to on the last page.
        displyItemFrom = displyItemFrom + onePageItems;
        displyItemTo = displyItemTo + onePageItems;
        DisplayItems();
    }
}

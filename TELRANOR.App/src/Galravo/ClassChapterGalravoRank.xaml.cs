/*
 * Shows a paged, searchable rank list of students for one class division and one chapter, and
 * opens a student's report card on tap. On appearing it loads the subjects for the division's
 * class, board and medium, from a file cache or the server. It selects the first subject, which
 * loads that subject's chapters and selects the first chapter, which loads the students. The
 * displyItemFrom and displyItemTo fields hold the current page window and are shared by
 * DisplayItems and the Back and Next handlers.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using System.Text.Json;

namespace TELRANOR.App.Views.Galravo;

public partial class ClassChapterGalravoRank : ContentPage
{
    /// <summary>
    /// Zero-based index of the first student on the current page.
    /// </summary>
    int displyItemFrom = 0;
    /// <summary>
    /// Exclusive end of the current page; it can run past the list count until DisplayItems clamps
    /// it.
    /// </summary>
    int displyItemTo = 0;
    List<UserLevel> lstUserLevel = new List<UserLevel>();
    UserLevel userLevel = new UserLevel();
    SchoolDivision selectedSection = new SchoolDivision();
    List<Subject> lstSubject = new List<Subject>();
    Subject subject = new Subject();
    SyllabusChapter syllabusChapter = new SyllabusChapter();
    List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
    int onePageItems = 6;
    public ClassChapterGalravoRank(SchoolDivision selectedSection)
    {
        this.InitializeComponent();
        this.selectedSection = selectedSection;
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        var strSubjects = "";
        // The key joins the class, board and medium ids, so each combination gets its own cache
        // entry.
        var storeKey = "GalravoSubject" + this.selectedSection.SchoolClass.ClassId.ToString() + this.selectedSection.SchoolBoard.BoardId.ToString() + this.selectedSection.LearningMedium.LearningMediumId.ToString();
                
        if (!MonkeyCache.FileStore.Barrel.Current.IsExpired(storeKey))
        {
            strSubjects = MonkeyCache.FileStore.Barrel.Current.Get<string>(storeKey);
            this.lstSubject = System.Text.Json.JsonSerializer.Deserialize<List<Subject>>(strSubjects);
        }
        else
        {
            this.lstSubject = await this.subject.GetGalravoSubject(App.Member.SecurityKey, this.selectedSection.SchoolClass.ClassId, this.selectedSection.SchoolBoard.BoardId, this.selectedSection.LearningMedium.LearningMediumId);
            // Stores the fetched subjects as JSON for seven days; until then the cached copy is
            // used and the server is not asked.
            MonkeyCache.FileStore.Barrel.Current.Add(storeKey, System.Text.Json.JsonSerializer.Serialize<List<Subject>>(this.lstSubject), TimeSpan.FromDays(7));
        }
        this.pickSubject.ItemsSource = this.lstSubject.Select(x => x.SubjectName).ToArray();
        // Selecting the first subject is what starts the chain that loads chapters and then
        // students.
        this.pickSubject.SelectedIndex = 0;
    }
    /// <summary>
    /// With 6 or fewer students the paging bar is hidden and the whole list is shown.
    /// </summary>
    void DisplayItems()
    {
        int displayItemsCount = this.onePageItems;
        if (this.lstUserLevel.Count <= displayItemsCount)
        {
            this.slPaging.IsVisible = false;
            this.cvStudents.ItemsSource = this.lstUserLevel;
            return;
        }
        this.slPaging.IsVisible = true;
        if (this.displyItemFrom == 0)
            this.btnBack.IsEnabled = false;
        else 
            this.btnBack.IsEnabled = true;

        // This is the last page. With 14 students and a window of 12 to 18, the count becomes 14 -
        // (18 - 6) = 2 and the end is clamped to 14, so the page shows 2 students.
        if (this.displyItemTo >= this.lstUserLevel.Count)
        { 
            btnNext.IsEnabled = false;
            displayItemsCount = this.lstUserLevel.Count - (this.displyItemTo - displayItemsCount);
            this.displyItemTo = this.lstUserLevel.Count;
        }
        else
            this.btnNext.IsEnabled = true;    

        this.lblPagingStatus.Text = "From " + (this.displyItemFrom + 1).ToString() + " to " + this.displyItemTo.ToString() + " out of " + this.lstUserLevel.Count.ToString();

        this.cvStudents.ItemsSource = null;

        // If the window does not fit the list, the whole list is shown instead of a page.
        if(this.displyItemFrom >= 0 && this.displyItemFrom < this.lstUserLevel.Count && displayItemsCount >= 0 && this.displyItemFrom + displayItemsCount <= this.lstUserLevel.Count)
        {
            List<UserLevel> range = this.lstUserLevel.GetRange(this.displyItemFrom, displayItemsCount);
            this.cvStudents.ItemsSource = range;
        }
        else
            this.cvStudents.ItemsSource = this.lstUserLevel;
    }
    async void LoadStudentsList()
    {
        try
        {
            // Every new chapter load resets the paging to the first page.
            this.displyItemFrom = 0;
            this.displyItemTo = this.onePageItems;
            if (this.pickChapter.SelectedIndex != -1)
            {
                this.lstUserLevel = await this.userLevel.GetClassChapterGalravoRank(App.Member.SecurityKey, this.selectedSection.DivisionId, this.lstChapter[pickChapter.SelectedIndex].ChapterId);
                this.DisplayItems();
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "ClassChapterGalravoRank.LoadStudentsList");
        }
    }

    /// <summary>
    /// Clearing the search text shows the whole list without paging.
    /// </summary>
    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
            this.cvStudents.ItemsSource = this.lstUserLevel;
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The search text and the names are lowercased before Contains compares them.
        this.cvStudents.ItemsSource = this.lstUserLevel.Where(list => list.Student.FullName.ToLower().Contains(this.sbSearch.Text.ToLower()));
    }

    private async void cvStudents_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        UserLevel student = e.CurrentSelection.FirstOrDefault() as UserLevel;
        if (student == null)
            return;
        await Navigation.PushAsync(new ReportCard(student.Student, true));
    }
    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        // The button's CommandParameter is expected to be the UserLevel of its row.
        UserLevel student = (sender as ImageButton).CommandParameter as UserLevel;
        await Navigation.PushAsync(new ReportCard(student.Student, true));
    }

    private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        if(this.pickSubject.SelectedIndex != -1)
        {
            this.lstChapter = await this.syllabusChapter.GetGalravoSubjectwiseChapter(App.Member.SecurityKey, this.lstSubject[this.pickSubject.SelectedIndex].SubjectId);
            this.pickChapter.ItemsSource = this.lstChapter.Select(x => x.ChapterName).ToArray();
            this.pickChapter.SelectedIndex = 0;
        }        
    }

    private void pickChapter_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.pickChapter.SelectedIndex != -1)
            this.LoadStudentsList();
    }

    /// <summary>
    /// Reverses a Next step or the clamp. With an end of 14 the remainder is 14 % 6 = 2, so the end
    /// goes back to 12 and the start goes back to 6.
    /// </summary>
    private void btnBack_Clicked(object sender, EventArgs e)
    {
        this.displyItemFrom -= this.onePageItems;
        int remainder = this.displyItemTo % this.onePageItems;
        if (remainder == 0)
            this.displyItemTo -= this.onePageItems;
        else
            this.displyItemTo -= remainder;
        this.DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        this.displyItemFrom += this.onePageItems;
        this.displyItemTo += this.onePageItems;
        this.DisplayItems();
    }
}

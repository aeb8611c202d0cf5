/*
 * Lets the user pick a board, medium and standard, then a subject and a chapter, to list that
 * chapter's content links and open one. Each picker's change handler fetches data with
 * App.Member.SecurityKey and fills the next picker's ItemsSource with names projected from the
 * fetched list. The list stays in a field, so a later SelectedIndex maps straight back to the
 * matching object and its id. Links containing "youtu" open in an in-app YoutubePlayer page, and
 * all other links open in the system browser.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.SyllabusContent;

public partial class SyllabusContentPage : ContentPage
{
    /// <summary>
    /// Each list field holds the last fetched result, and its order must match the picker built
    /// from it because picker indexes are used directly as list indexes.
    /// </summary>
    List<Subject> lstSubject = new List<Subject>();
    /// <summary>
    /// These single instances serve only as receivers for the fetch calls made below.
    /// </summary>
    Subject subject = new Subject();
    SyllabusChapter syllabusChapter = new SyllabusChapter();
    List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
    List<School> lstSchool = new List<School>();
    School school = new School();
    List<ChapterContent> lstChapterContent = new List<ChapterContent>();
    ChapterContent chapterContent = new ChapterContent();
    public SyllabusContentPage()
	{
		InitializeComponent();
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();

        // This runs every time the page appears, including returning from the video player, and
        // replaces the picker sources, which keep their selected positions.
        try
        {
            lstSchool = await school.GetStandardMediumBoard(App.Member.SecurityKey);
            // Only the first School in the result is used; an empty list leaves the pickers empty.
            if (lstSchool == null || lstSchool.Count == 0)
                return;
            pickBoard.ItemsSource = lstSchool[0].lstBoard.Select(x => x.BoardName).ToArray();
            pickStandard.ItemsSource=lstSchool[0].lstClass.Select(x=>x.ClassName).ToArray();
            pickMedium.ItemsSource=lstSchool[0].lstLearningMedium.Select(x => x.LearningMediumName).ToArray();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "SyllabusContentPage.OnAppearing");
        }
    }

    private void pickBoard_SelectedIndexChanged(object sender, EventArgs e)
    {
      
    }

    private void pickMedium_SelectedIndexChanged(object sender, EventArgs e)
    {
     }

    /// <summary>
    /// Only a standard change triggers the subject fetch, and board and medium must already be
    /// chosen. If standard is picked first, the alert shows and nothing is fetched until standard
    /// changes again.
    /// </summary>
    private async void pickStandard_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (pickBoard.SelectedIndex == -1)
            {
                await DisplayAlert(Setting.ProductName, "Please select board.", "OK");
                return;
            }

            if (pickMedium.SelectedIndex == -1)
            {
                await DisplayAlert(Setting.ProductName, "Please select medium.", "OK");
                return;
            }

            if (pickStandard.SelectedIndex == -1)
            {
                await DisplayAlert(Setting.ProductName, "Please select standard.", "OK");
                return;
            }

            // Ids come from the same lstSchool[0] lists that OnAppearing projected into the
            // pickers. For example, standard index 2 selects lstClass[2].ClassId.
            lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, lstSchool[0].lstClass[pickStandard.SelectedIndex].ClassId, lstSchool[0].lstBoard[pickBoard.SelectedIndex].BoardId,lstSchool[0].lstLearningMedium[pickMedium.SelectedIndex].LearningMediumId);
            pickSubject.ItemsSource=lstSubject.Select(x => x.SubjectName).ToArray();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "SyllabusContentPage.OnAppearing");
        }
    }

    private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A SelectedIndex of -1 means nothing is selected, and the fetch is skipped then.
        if (pickSubject.SelectedIndex!=-1)
        {
            lstChapter = await syllabusChapter.GetGalravoSubjectwiseChapter(App.Member.SecurityKey, lstSubject[pickSubject.SelectedIndex].SubjectId);
            pickChapter.ItemsSource=lstChapter.Select(x => x.ChapterName).ToArray();
        }
    }

    private async void pickChapter_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (pickChapter.SelectedIndex != -1)
        {
            lstChapterContent = await chapterContent.GetContentByChaptorId(App.Member.SecurityKey, lstChapter[pickChapter.SelectedIndex].ChapterId);
            // Each item's display title is overwritten using the same "youtu" test that
            // cvContentList_SelectionChanged applies, so the label matches how the link will open.
            for (int i = 0; i < lstChapterContent.Count; i++)
            {
                if (lstChapterContent[i].ContentLink.Contains("youtu"))
                {
                    lstChapterContent[i].ContentTitleName = "Click here for view video";
                }
                else
                {
                    lstChapterContent[i].ContentTitleName = "Click here for view Diksha video";
                }
                    
            }
            cvContentList.ItemsSource=lstChapterContent;
        }
    }

    private async void cvContentList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // FirstOrDefault yields null when the selection is cleared, and the null check then ends
        // the handler.
        ChapterContent selectedContent = e.CurrentSelection.FirstOrDefault() as ChapterContent;
        if (selectedContent == null)
            return;
        // This is a plain substring test, so both youtube.com and youtu.be links go to the in-app
        // player.
        if (selectedContent.ContentLink.Contains("youtu"))
        {
            await Navigation.PushAsync(new YoutubePlayer(selectedContent.ContentLink));
        }
        else
        {
            await Browser.OpenAsync(selectedContent.ContentLink, BrowserLaunchMode.SystemPreferred);
        }
    }
}

/*
 * Shows one student's chapter scores, with a subject filter and a drill-down. Each time the page
 * appears, it sets a note chosen by medium id, fills the subject picker from a seven-day file
 * cache or from the server, and reloads the chapter scores. Picking a subject narrows the list by
 * subject name, and tapping a chapter opens that chapter's level report.
 */
using TELRANOR.App.Model;
using TELRANOR.Core.Model;
using System.Text.Json;
using Student = TELRANOR.Core.Model.Student;

namespace TELRANOR.App.Views.Galravo;
public partial class WeaknessReport : ContentPage
{
	Student selectedStudent = new Student();
	List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
	SyllabusChapter chapter = new SyllabusChapter();
	List<Subject> lstSubject = new List<Subject>();
	Subject subject = new Subject();
	public WeaknessReport(Student selectedStudent)
	{
		InitializeComponent();
		this.selectedStudent = selectedStudent;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();

        #region "Message"
        long learningMediumId = App.Member.SelectedStudent.LearningMedium.LearningMediumId;
        // Medium ids outside 1 to 4 match no case and leave the label text as it was.
        switch (learningMediumId)
        {
            case 1:
                lblMessage.Text = "If the Galravo score is less than 80%, only those chapters are included in this list.";
                break;
            case 2:
            case 3:
                lblMessage.Text = "परख स्कोर ८०% पेक्षा कमी असेल तेच चाप्टर या यादीत येतात.";
                break;
            case 4:
                lblMessage.Text = "If the Galravo score is less than 80%, only those chapters are included in this list.";
                break;
        }
        #endregion

        #region " Chapter"

        string subjectJson = "";
        // Class, board and medium ids are joined without a separator, so key "GalravoSubject" + 1 +
        // 23 + 4 equals 12 + 3 + 4; both read "GalravoSubject1234" and share one cached list.
        string storeKey = "GalravoSubject" + App.Member.SelectedStudent.SchoolClass.ClassId + App.Member.SelectedStudent.SchoolBoard.BoardId + App.Member.SelectedStudent.LearningMedium.LearningMediumId;

        // On a cache hit the subjects come from the stored JSON with no server call; otherwise
        // they are fetched and cached for seven days.
        if (!MonkeyCache.FileStore.Barrel.Current.IsExpired(storeKey))
        {
            subjectJson = MonkeyCache.FileStore.Barrel.Current.Get<string>(storeKey);
            lstSubject = JsonSerializer.Deserialize<List<Subject>>(subjectJson);
        }
        else
        {
            lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, App.Member.SelectedStudent.SchoolClass.ClassId, App.Member.SelectedStudent.SchoolBoard.BoardId, App.Member.SelectedStudent.LearningMedium.LearningMediumId);
            MonkeyCache.FileStore.Barrel.Current.Add(storeKey, JsonSerializer.Serialize(lstSubject), TimeSpan.FromDays(7));
        }



        // The picker holds only names, so the chosen subject is matched back to chapters by name,
        // not by id.
        pickSubject.ItemsSource = lstSubject.Select(x => x.SubjectName).ToArray();
        #endregion

        // The page reloads this list each time it appears and shows it unfiltered, even when the
        // picker still shows a subject.
        lstChapter = await chapter.GetChapterScore(App.Member.SecurityKey, selectedStudent.StudentId, true);
        cvChapterList.ItemsSource = lstChapter;
    }

    private async void cvChapterList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var chapter = e.CurrentSelection.FirstOrDefault() as SyllabusChapter;
        // The selection becomes null when it is cleared, so no page is opened.
        if (chapter == null) return;
        await Navigation.PushAsync(new ChapterLevelScoreReport(selectedStudent, chapter));
    }

    private void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // An index of -1 means nothing is picked, and the list keeps whatever it last showed.
        if (pickSubject.SelectedIndex != -1)
        {
            var newlst = new List<SyllabusChapter>();

            // This filters the last loaded list. A subject with no scored chapters gives an empty
            // list.
            newlst = lstChapter.Where(x => x.Subject.SubjectName == pickSubject.SelectedItem.ToString()).ToList();
            cvChapterList.ItemsSource = newlst;

        }
    }
}

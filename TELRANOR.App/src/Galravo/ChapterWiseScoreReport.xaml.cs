/*
 * Lists a student's scores per chapter for one subject and opens a chapter-level report for a
 * tapped chapter. The constructor keeps the student and subject, and each time the page appears it
 * refetches the scores using the member's security key and binds them to the list.
 */
using TELRANOR.Core.Model;
using static Microsoft.Maui.Controls.Button;

namespace TELRANOR.App.Views.Galravo;

public partial class ChapterWiseScoreReport : ContentPage
{
    Student selectedStudent = new Student();
    List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
    SyllabusChapter chapter = new SyllabusChapter();
    Subject subject = new Subject();

    public ChapterWiseScoreReport(Student selectedStudent, Subject subject)
    {
        InitializeComponent();
        this.selectedStudent = selectedStudent;
        this.subject= subject;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        lblSubject.Text = "Subject: " + subject.SubjectName;

        // This runs on every appearance, so coming back from the chapter report reloads the list.
        lstChapter = await chapter.GetChapterScoreBySubjectId(App.Member.SecurityKey, selectedStudent.StudentId, subject.SubjectId);
        cvChapterList.ItemsSource = lstChapter;
    }

    async void cvChapterList_SelectionChanged(System.Object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs e)
    {
        var stChapter = e.CurrentSelection.FirstOrDefault() as SyllabusChapter;
        // The result is null when the selection is cleared, and then no page is opened.
        if (stChapter == null)
            return;

        stChapter.Subject = new Subject();

        // The chapter carries its subject into the next report.
        stChapter.Subject = subject;

        await Navigation.PushAsync(new ChapterLevelScoreReport(selectedStudent,stChapter));
       
    }
}

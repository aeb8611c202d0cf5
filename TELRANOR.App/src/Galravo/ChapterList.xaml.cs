/*
 * Shows the chapters of one subject for a chosen student, loading their status through the
 * signed-in member's security key each time the page appears. Picking a chapter attaches the
 * current subject to it and opens its score report.
 */
using TELRANOR.Core.Model;
using System.Text.Json;
using SkiaSharp;

namespace TELRANOR.App.Views.Galravo;

public partial class ChapterList : ContentPage
{
    Student selectedStudent = new Student();
    List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
    SyllabusChapter chapter = new SyllabusChapter();
    Subject subject = new Subject();
    public ChapterList(Student selectedStudent, Subject subject)
    {
        InitializeComponent();
        this.selectedStudent = selectedStudent;
        this.subject = subject;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        lblSubject.Text = "Subject: "+subject.SubjectName;
        // Runs on every appearance, so the list is fetched again after returning from the report
        // page.
        lstChapter = await chapter.GetSubjectwiseChapterStatus(App.Member.SecurityKey,subject.SubjectId, selectedStudent.StudentId);
        cvChapterList.ItemsSource = lstChapter;
    }

    private async void cvChapterList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selected = e.CurrentSelection.FirstOrDefault() as SyllabusChapter;
        // The selection is null when it is cleared, and then nothing opens.
        if (selected == null)
            return;
        selected.Subject = new Subject();
        selected.Subject = subject;
        await Navigation.PushAsync(new ChapterLevelScoreReport(selectedStudent, selected));

    }
}

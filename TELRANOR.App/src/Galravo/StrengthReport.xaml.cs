/*
 * Shows a student's chapter score list with a subject filter and drill-down. Each time the page
 * appears it sets a note by learning medium, loads subject names from a local cache or the server,
 * and fetches chapter scores for the student passed to the constructor. Picking a subject narrows
 * the list to that subject's chapters, and tapping a chapter opens its level score report.
 */
using TELRANOR.Core.Model;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StrengthReport 
{
    /// <summary>
    /// Chapter scores and drill-down use this student, while the subject list and note use
    /// App.Member.SelectedStudent.
    /// </summary>
    Student selectedStudent = new Student();
    /// <summary>
    /// Unfiltered chapter list from the last fetch; the picker filter always reads from it.
    /// </summary>
    List<Core.Model.SyllabusChapter> lstChapter = new List<SyllabusChapter>();
    SyllabusChapter chapter = new SyllabusChapter();

    List<Core.Model.Subject> lstSubject = new List<Subject>();
    Subject subject = new Subject();
    public StrengthReport(Student selectedStudent)
	{
		InitializeComponent();
        this.selectedStudent = selectedStudent;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Mediums not listed here leave the label text unchanged.
        switch (App.Member.SelectedStudent.LearningMedium.LearningMediumId)
        {
            case (int)LearningMedium.LearningMediumTypes.English:
            case (int)LearningMedium.LearningMediumTypes.Gujarati:
                lblMessage.Text = "If the Galravo score is more than 80%, only those chapters are included in this list.";
                break;
            case (int)LearningMedium.LearningMediumTypes.Hindi:
            case (int)LearningMedium.LearningMediumTypes.Marathi:
                lblMessage.Text = "परख स्कोर ८०% पेक्षा जास्त असेल, तेच चाप्टर या यादीत येतात.";
                break;
        }


        string res = "";
        // The key joins the class, board and medium IDs, so class 9, board 2 and medium 1 give
        // "GalravoSubject921".
        string key = $"GalravoSubject{App.Member.SelectedStudent.SchoolClass.ClassId}{App.Member.SelectedStudent.SchoolBoard.BoardId}{App.Member.SelectedStudent.LearningMedium.LearningMediumId}";
        // A cached list is used while it is still valid; otherwise subjects are fetched and cached
        // for seven days.
        if (!MonkeyCache.FileStore.Barrel.Current.IsExpired(key))
        {
            res = MonkeyCache.FileStore.Barrel.Current.Get<string>(key);
            lstSubject = JsonSerializer.Deserialize<List<Subject>>(res);
        }
        else
        {
            lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, App.Member.SelectedStudent.SchoolClass.ClassId,
                                                                App.Member.SelectedStudent.SchoolBoard.BoardId, App.Member.SelectedStudent.LearningMedium.LearningMediumId);
            MonkeyCache.FileStore.Barrel.Current.Add(key, JsonSerializer.Serialize(lstSubject), TimeSpan.FromDays(7));
        }

        pickSubject.ItemsSource = lstSubject.Select(x => x.SubjectName).ToArray();
        lstChapter = await chapter.GetChapterScore(App.Member.SecurityKey, selectedStudent.StudentId, false);
        // This runs on every appearance, so the list goes back to all chapters.
        cvChapterList.ItemsSource = lstChapter;
    }

    private async void cvChapterList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var chapter = e.CurrentSelection.FirstOrDefault() as SyllabusChapter;
        // Null when the selection is cleared or the item is not a SyllabusChapter.
        if (chapter == null)
            return;
        await Navigation.PushAsync(new ChapterLevelScoreReport(selectedStudent, chapter));
    }

    private void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // -1 means nothing is picked, and the list shown stays as it is.
        if (pickSubject.SelectedIndex != -1)
        {
            List<SyllabusChapter>? lstChapters = new List<SyllabusChapter>();
            // Matches on subject name text, since the picker holds only names.
            lstChapters = lstChapter.Where(x => x.Subject.SubjectName == pickSubject.SelectedItem.ToString()).ToList();
            cvChapterList.ItemsSource = lstChapters;
        }
    }
}

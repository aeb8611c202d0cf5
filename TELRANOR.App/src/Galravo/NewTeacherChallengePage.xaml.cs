/*
 * Builds a teacher challenge from picker selections and ticked chapters. When the page appears it
 * loads school data and fills the board, standard and medium pickers from the first school's
 * lists. Picking a standard fetches subjects, and picking a subject fetches that subject's
 * chapters into the collection view. Checkbox changes mark chapters in lstChapter, and the submit
 * handler sends the marked chapters, the selected ids and the selected student in one save. Each
 * picker index is used directly as an index into the list its items came from, so their order must
 * match.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using System.Collections.Generic;

namespace TELRANOR.App.Views.Galravo;

public partial class NewTeacherChallengePage : ContentPage
{
    /// <summary>
    /// Backs pickSubject, so picker index i refers to lstSubject[i].
    /// </summary>
    List<Subject> lstSubject = new List<Subject>();
    Subject subject = new Subject();
    SyllabusChapter syllabusChapter = new SyllabusChapter();
    List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
    List<School> lstSchool = new List<School>();
    School school = new School();
    public NewTeacherChallengePage()
	{
		InitializeComponent();
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        // Only lstSchool[0] is used, both here and in later handlers that turn picker indexes into
        // ids.
        lstSchool = await school.GetStandardMediumBoard(App.Member.SecurityKey);
        pickBoard.ItemsSource = lstSchool[0].lstBoard.Select(x => x.BoardName).ToArray();
        pickStandard.ItemsSource = lstSchool[0].lstClass.Select(x => x.ClassName).ToArray();
        pickMedium.ItemsSource = lstSchool[0].lstLearningMedium.Select(x => x.LearningMediumName).ToArray();
    }

    private async void pickStandard_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Subjects are fetched only once board, medium and standard all have a selection. The
        // first unset picker, checked in that order, is the one reported.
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
        lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, lstSchool[0].lstClass[pickStandard.SelectedIndex].ClassId, lstSchool[0].lstBoard[pickBoard.SelectedIndex].BoardId, lstSchool[0].lstLearningMedium[pickMedium.SelectedIndex].LearningMediumId);
        pickSubject.ItemsSource = lstSubject.Select(x => x.SubjectName).ToArray();
    }

    private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // An index of -1 means no selection, so no fetch runs and lstSubject is never indexed with
        // -1.
        if(pickSubject.SelectedIndex != -1)
        {
            lstChapter = await syllabusChapter.GetGalravoSubjectwiseChapter(App.Member.SecurityKey, lstSubject[pickSubject.SelectedIndex].SubjectId);
            cvChapters.ItemsSource = lstChapter;
        }
    }

    private void CheckBox_CheckChanged(object sender, EventArgs e)
    {
        var checkBox = (sender as InputKit.Shared.Controls.CheckBox);
            // The chapter id is read from CommandParameter through its string form. For example, a
            // parameter of 42 sets IsChecked on every chapter whose ChapterId is 42.
            long ChapterId = Convert.ToInt64((checkBox.CommandParameter).ToString());
            for (int i = 0; i < lstChapter.Count; i++)
            {
                if (lstChapter[i].ChapterId == ChapterId)
                {
                    lstChapter[i].IsChecked = checkBox.IsChecked;
                }
            }
    }

    private async void btnLearnedChapers_Clicked(object sender, EventArgs e)
    {
        TeacherChallenge challenge = new TeacherChallenge();
        challenge.lstChapter = new List<SyllabusChapter>();
        // The same SyllabusChapter objects ticked through CheckBox_CheckChanged are added, not
        // copies.
        foreach (var item in lstChapter)
        {
            if (item.IsChecked)
            {
                challenge.lstChapter.Add(item);
            }
        }
        if (challenge.lstChapter.Count > 0)
        {
            // This check runs only after at least one chapter is ticked, so with nothing ticked
            // the user sees the chapter message even when pickers are empty.
            if (pickBoard.SelectedIndex == -1 || pickMedium.SelectedIndex == -1 || pickStandard.SelectedIndex == -1 || pickSubject.SelectedIndex == -1)
            {
                await DisplayAlert(Setting.ProductName, "Please select board, medium, standard and subject.", "OK");
                return;
            }
            challenge.Student = new Student();
            challenge.Student.StudentId = App.Member.SelectedStudent.StudentId;
            challenge.Standard = new SchoolClass();
            challenge.Standard.ClassId = lstSchool[0].lstClass[pickStandard.SelectedIndex].ClassId;
            challenge.Subject = new Subject();
            challenge.Subject.SubjectId = lstSubject[pickSubject.SelectedIndex].SubjectId;
            challenge.Board = new SchoolBoard();
            challenge.Board.BoardId = lstSchool[0].lstBoard[pickBoard.SelectedIndex].BoardId;
            challenge.LearningMedium = new LearningMedium();
            challenge.LearningMedium.LearningMediumId = lstSchool[0].lstLearningMedium[pickMedium.SelectedIndex].LearningMediumId;
            // Disabling the button during Save blocks a second submit. It is re-enabled once Save
            // returns, and only a true result navigates to the dashboard.
            btnTeacherChallenge.IsEnabled = false;
            challenge.SecurityKey = App.Member.SecurityKey;
            var IsSave = await challenge.Save(challenge);
            btnTeacherChallenge.IsEnabled = true;
            if (IsSave)
            {
                await Navigation.PushAsync(new TeacherChallengeDashboardPage());
            }
        }
        else
        {
            await DisplayAlert(App.AppName, "Please select chapters.", "Ok");
        }
    }
}

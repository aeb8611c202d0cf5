/*
 * Lets the selected student build a revision test from chapters they have already learned. When
 * the page appears, it loads subjects into a picker. Choosing a subject loads that subject's
 * learned chapters, and each chapter's check box sets IsChecked on the matching entry in
 * lstChapter. The create button saves the checked chapters as a new test for the student, then
 * removes this page and opens the test modally.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;

namespace TELRANOR.App.Views.Galravo;

public partial class NewRevisionTestPage : ContentPage
{
    /// <summary>
    /// Kept in the same order as the picker's names, so a picker index maps straight to a Subject
    /// here.
    /// </summary>
    List<Subject> lstSubject = new List<Subject>();
    /// <summary>
    /// These instances serve only to call the loader methods on; their own data is not read.
    /// </summary>
    Subject subject = new Subject();
    SyllabusChapter syllabusChapter = new SyllabusChapter();

    List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();

	public NewRevisionTestPage()
	{
		InitializeComponent();
	}
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // The instruction text is chosen by the selected student's language: Marathi, or otherwise
        // English.
        if (App.Member.SelectedStudent.Language.LanguageId == (long)TELRANOR.Core.Enum.Lists.Language.Marathi)
            lblMessage.Text = "ज्या चॅप्टर/धड्याचे Assessment solve केले असतील त्याच चॅप्टर/धड्यांच्या revision test तयार करता येतात. म्हणून पहिले सर्व लाल रंगातील असेसमेंट सोडवा.";
        else
            lblMessage.Text = "A revision test can be prepared on chapters for which the assessment has been solved. So first solve all red color assessment.";

        lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, App.Member.SelectedStudent.SchoolClass.ClassId,
            App.Member.SelectedStudent.SchoolBoard.BoardId, App.Member.SelectedStudent.LearningMedium.LearningMediumId);

        pickSubject.ItemsSource = lstSubject.Select(x => x.SubjectName).ToArray();
    }

    private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        // SelectedIndex is -1 when nothing is selected, which would otherwise index lstSubject out
        // of range.
        if (pickSubject.SelectedIndex != -1)
        {
            lstChapter = await syllabusChapter.GetSubjectwiseLearnedChapter(App.Member.SecurityKey,
                lstSubject[pickSubject.SelectedIndex].SubjectId, App.Member.SelectedStudent.StudentId);

            cvLearnedChapters.ItemsSource = lstChapter;
        }
    }

    private void CheckBox_CheckChanged(object sender, EventArgs e)
    {
        InputKit.Shared.Controls.CheckBox checkbox = sender as InputKit.Shared.Controls.CheckBox;

        // The check box's CommandParameter carries the chapter id; Convert.ToInt64 throws if its
        // text is not a number.
        long chapterId = Convert.ToInt64(checkbox.CommandParameter.ToString());

        foreach (SyllabusChapter chapter in lstChapter)
        {
            if (chapter.ChapterId == chapterId)
            {
                // Every chapter with that id is updated, not only the first.
                chapter.IsChecked = checkbox.IsChecked;
            }
        }
    }

    private void cvLearnedChapters_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {

    }

    private async void btnNewRevisionTest_Clicked(object sender, EventArgs e)
    {
        TELRANOR.Core.Model.Galravo.RevisionTest revisionTest = new TELRANOR.Core.Model.Galravo.RevisionTest();
        revisionTest.lstChapter = new List<SyllabusChapter>();

        // Only chapters ticked through CheckBox_CheckChanged are added. Picking another subject
        // replaces lstChapter, so ticks on the previous subject's chapters are dropped.
        foreach (SyllabusChapter chapter in lstChapter)
        {
            if(chapter.IsChecked)
            {
                revisionTest.lstChapter.Add(chapter);
            }
        }

        revisionTest.Student = new Student();
        revisionTest.Student = App.Member.SelectedStudent;

        if (revisionTest.lstChapter.Count > 0)
        {
            // Disabled during the save so that repeated clicks cannot start a second save
            // meanwhile.
            btnNewRevisionTest.IsEnabled = false;
            revisionTest.SecurityKey = App.Member.SecurityKey;

            var result = await revisionTest.Save(revisionTest);
            long testId = result;

            // A positive id means the save succeeded; a result of 0 or less shows no message and
            // opens nothing.
            if (testId > 0)
            {
                btnNewRevisionTest.IsEnabled = true;

                await DisplayAlert(App.AppName, "Revision test created.", "Ok");
                              
                Core.Model.Galravo.RevisionTest newTest = new RevisionTest();

                // The saved test is fetched by its id, and its RevisionTestId opens the assessment
                // page.
                newTest = await newTest.GetRevisionTestById(App.Member.SecurityKey, testId);
                // The selection page is popped before the new test opens, so going back skips it.
                // The popped page navigates no more: the test opens as a modal (it closes with
                // PopModalAsync) through the shell.
                await Navigation.PopAsync();

                await Shell.Current.Navigation.PushModalAsync(new RevisionAssessmentPage(newTest.RevisionTestId, null));
            }
        }
        else
        {
            // Reached when no chapter is ticked, so nothing is saved.
            await DisplayAlert(App.AppName, "Please select chapters.", "Ok");
        }
    }
}

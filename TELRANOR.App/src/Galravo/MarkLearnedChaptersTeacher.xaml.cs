/*
 * A modal page walks the user through a cascade of pickers (standard, then division, then subject,
 * then chapter) and saves the chosen chapter against the task passed to the constructor.
 * OnAppearing loads the standards, and each picker's SelectedIndexChanged handler fetches the list
 * for the next picker, using App.Member.SecurityKey and App.Member.SelectedStudent. Every list is
 * kept in a field, and the matching picker's SelectedIndex is used to index it, so each list and
 * its picker's ItemsSource must stay the same object. A successful save closes the modal page.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using TELRANOR.Core.Model.Task;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MarkLearnedChaptersTeacher : ContentPage
{
	
	/// <summary>
	/// Replaced by the constructor argument; it is attached to the chapter sent on save.
	/// </summary>
	StudentTask selectedTask = new StudentTask();
	TeacherStandardMapping teacherStandardMapping = new TeacherStandardMapping();
    TeacherStandardMapping selectedStandardMapping = new TeacherStandardMapping();
    /// <summary>
    /// Indexed by pickerStandard.SelectedIndex, so it must be the same list given to that picker as
    /// ItemsSource.
    /// </summary>
    List<TeacherStandardMapping> lstTeacherStandardMapping = new List<TeacherStandardMapping>();
    SchoolDivision division = new SchoolDivision();
    List<SchoolDivision> lstDivision = new List<SchoolDivision>();
	List<Subject> lstSubject = new List<Subject>();
    Subject subject = new Subject();
    SyllabusChapter syllabusChapter = new SyllabusChapter();
    List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
    public MarkLearnedChaptersTeacher(StudentTask selectedTask)
	{
		InitializeComponent();
        this.selectedTask = selectedTask;
    }
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        // Runs every time the page appears, so the standard list is fetched again and the picker
        // is rebound to the new list.
        lstTeacherStandardMapping = await teacherStandardMapping.GetStandardByTeacherId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
        pickerStandard.ItemsSource = lstTeacherStandardMapping;
        pickerStandard.ItemDisplayBinding = new Binding("Stanadard.ClassName");

        if (lstTeacherStandardMapping.Count == 0)
        {
            lblStandandNoDefine.IsVisible = true;
        }
    }

    private async void pickerStandard_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (pickerStandard.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select standard.", "Ok");
            return;
        }
        selectedStandardMapping = lstTeacherStandardMapping[pickerStandard.SelectedIndex];
        // Cleared before the await so divisions from the previous standard are not shown while the
        // new ones load.
        pickerDivision.ItemsSource = null;
        lstDivision = await division.GetDivisionByStandardId(App.Member.SecurityKey, selectedStandardMapping.Stanadard.ClassId, selectedStandardMapping.School.SchoolId);
        pickerDivision.ItemsSource = lstDivision;
        pickerDivision.ItemDisplayBinding = new Binding("DivisionName");
    }

    private async void pickerDivision_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (pickerDivision.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select division.", "Ok");
            return;
        }
        // Subjects depend on both the student id and the chosen division; an empty result shows
        // the no-subject label.
        lstSubject = await subject.GetSubjectByTeacherId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId, lstDivision[pickerDivision.SelectedIndex].DivisionId);
        pickSubject.ItemsSource = lstSubject;
        pickSubject.ItemDisplayBinding = new Binding("SubjectName");
        if (lstSubject.Count == 0)
        {
            lblSubjectNoDefine.IsVisible = true;
        }
    }

    private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (pickSubject.SelectedIndex != -1 && pickerDivision.SelectedIndex != -1)
        {
            // Reads the division index live; nothing is fetched while the division picker is
            // reset to -1.
            lstChapter = await syllabusChapter.GetTeacherSubjectwiseUnlearnedChapter(App.Member.SecurityKey, lstSubject[pickSubject.SelectedIndex].SubjectId, lstDivision[pickerDivision.SelectedIndex].DivisionId);
            pickChapter.ItemsSource = lstChapter;
            pickChapter.ItemDisplayBinding = new Binding("ChapterName");
        }
    }
    private void CheckBox_CheckChanged(object sender, EventArgs e)
    {
        // CommandParameter carries the chapter id as text; for example "12" sets IsChecked on
        // every chapter in lstChapter whose ChapterId is 12, because the loop does not stop at the
        // first match.
        var field = sender as InputKit.Shared.Controls.CheckBox;
        var selectedId = Convert.ToInt64(field.CommandParameter.ToString());

        for (int i = 0; i < lstChapter.Count; i++)
        {
            if (lstChapter[i].ChapterId == selectedId)
            {
                lstChapter[i].IsChecked = field.IsChecked;
            }
        }
    }

    private async void btnLearnedChapers_Clicked(object sender, EventArgs e)
    {
        // Both pickers are checked because the chapter and the division are read by index below.
        if (pickChapter.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select chapters.", "Ok");
            return;
        }
        if (pickerDivision.SelectedIndex == -1)
        {
            await DisplayAlert(App.AppName, "Please select division.", "Ok");
            return;
        }
        var userchaptermapping = new UserChapterMapping();
        var lsttchapter = new List<SyllabusChapter>();
        var chapter = new SyllabusChapter();
        // This is the item held in lstChapter itself, so the Student, SchoolDivision, SecurityKey
        // and Task set below also change that list entry.
        chapter = lstChapter[pickChapter.SelectedIndex];
        chapter.Student = new Student();
        chapter.Student = App.Member.SelectedStudent;
        chapter.SchoolDivision = new SchoolDivision();
        chapter.SchoolDivision.DivisionId = lstDivision[pickerDivision.SelectedIndex].DivisionId;

        // Only the one chapter chosen in pickChapter is sent.
        lsttchapter.Add(chapter);
        if (lsttchapter.Count > 0)
        {
            // Disabled while the save runs to stop a second submit; it is re-enabled once the
            // save returns.
            btnLearnedChapers.IsEnabled = false;
            lsttchapter[0].SecurityKey = App.Member.SecurityKey;
            lsttchapter[0].Task = new StudentTask();
            lsttchapter[0].Task = selectedTask;


            // When the save returns false the page stays open with the button enabled again, and
            // no message is shown.
            var result = await userchaptermapping.SaveTeacherChapter(lsttchapter);
            btnLearnedChapers.IsEnabled = true;
            if (result)
            {
                await Navigation.PopModalAsync();
            }
        }
    }
}

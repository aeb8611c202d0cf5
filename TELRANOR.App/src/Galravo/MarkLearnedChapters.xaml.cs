/*
 * A modal page where the user picks a subject, ticks chapters of that subject the selected student
 * has not learned yet, and saves the ticked chapters against the task passed to the constructor.
 * OnAppearing sets the title and fills the subject picker. Choosing a subject loads its unlearned
 * chapters into lstChapter, which the grid shows. Each checkbox change writes its tick back into
 * lstChapter. The save button sends the ticked chapters and closes the page on success. Every
 * handler catches its exceptions and passes them to ExceptionLog instead of letting them escape.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using TELRANOR.Core.Model.Task;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Threading.Tasks;
using TELRANOR.App.Views.AdViews;

namespace TELRANOR.App.Views.Galravo;

public partial class MarkLearnedChapters : ContentPage
{
    StudentTask selectedTask = new StudentTask();
    List<Subject> lstSubject = new List<Subject>();
    Subject subject = new Subject();
    SyllabusChapter syllabusChapter = new SyllabusChapter();
    List<SyllabusChapter> lstChapter = new List<SyllabusChapter>();
    public MarkLearnedChapters(StudentTask selectedTask)
    {
        InitializeComponent();
        this.selectedTask = selectedTask;
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // Medium ids 1 and 4 get the English title and 2 and 3 the second text; any other id
            // leaves the title as it is in the markup.
            switch (App.Member.SelectedStudent.LearningMedium.LearningMediumId)
            {
                case 1:
                case 4:
                    lblTitle.Text = "Chapter List";
                    break;
                case 2:
                case 3:
                    lblTitle.Text = "धड्यांची यादी";
                    break;

                default:
                    break;
            }
            lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, App.Member.SelectedStudent.SchoolClass.ClassId, App.Member.SelectedStudent.SchoolBoard.BoardId, App.Member.SelectedStudent.LearningMedium.LearningMediumId);
            // The picker shows names projected in the same order as lstSubject, so a picker index
            // is also an index into lstSubject.
            pickSubject.ItemsSource = lstSubject.Select(x => x.SubjectName).ToArray();
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member,"MarkLearnedChapters.OnAppearing");
        }
    }

    private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // An index of -1 means nothing is selected, and the chapter list is then left
            // unchanged.
            if (pickSubject.SelectedIndex != -1)
            {
                // Replacing lstChapter with freshly fetched chapters discards any ticks made under
                // the previous subject.
                lstChapter = await syllabusChapter.GetSubjectwiseUnlearnedChapter(App.Member.SecurityKey, lstSubject[pickSubject.SelectedIndex].SubjectId, App.Member.SelectedStudent.StudentId);
                cvLearnedChapters.ItemsSource = lstChapter;
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "MarkLearnedChapters.pickSubject_SelectedIndexChanged");
        }
    }

    private void CheckBox_CheckChanged(object sender, EventArgs e)
    {
        try
        {
            InputKit.Shared.Controls.CheckBox checkBox = (InputKit.Shared.Controls.CheckBox)sender;
            // The checkbox's CommandParameter must hold a numeric chapter id; if it is null or not
            // a number, the exception is logged and the tick is not recorded.
            long chapterId = Convert.ToInt64(checkBox.CommandParameter.ToString());
            // Every chapter with a matching id is updated, so duplicate ids all take the same
            // tick.
            for (int i = 0; i < lstChapter.Count; i++)
            {
                if (lstChapter[i].ChapterId == chapterId)
                {
                    lstChapter[i].IsChecked = checkBox.IsChecked;
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "MarkLearnedChapters.CheckBox_CheckChanged");
        }
    }

    private async void btnLearnedChapers_Clicked(object sender, EventArgs e)
    {
        try
        {
            UserChapterMapping userChapterMapping = new UserChapterMapping();
            List<SyllabusChapter> lst = new List<SyllabusChapter>();
            foreach (SyllabusChapter userChapter in lstChapter)
            {
                if (userChapter.IsChecked == true)
                {
                    userChapter.Student = new Core.Model.Student();
                    userChapter.Student = App.Member.SelectedStudent;
                    lst.Add(userChapter);
                }
            }
            if (lst.Count > 0)
            {
                // The button is disabled while saving to stop a second submit, and is
                // re-enabled once the save finishes, fails or throws.
                btnLearnedChapers.IsEnabled = false;
                // The security key and the task are set on the first chosen chapter only, so
                // SaveUserChapter receives them through that element.
                lst[0].SecurityKey = App.Member.SecurityKey;
                lst[0].Task = new StudentTask();
                lst[0].Task = selectedTask;
                bool resultLstWatched = await userChapterMapping.SaveUserChapter(lst);
                if (resultLstWatched == true)
                {
                    btnLearnedChapers.IsEnabled = true;
                    await Navigation.PopModalAsync();
                }
                else
                {
                    // A false result keeps the page open and shows no message.
                    btnLearnedChapers.IsEnabled = true;
                }
            }
            else
            {
                // With nothing ticked, only this alert appears and no save is attempted.
                await DisplayAlert(App.AppName, "Please select chapters.", "Ok");
            }
        }
        catch (Exception ex)
        {
            // On an exception the button is enabled again so the user can retry.
            btnLearnedChapers.IsEnabled = true;
            ExceptionLog.SaveErrorLog(ex, App.Member, "MarkLearnedChapters.btnLearnedChapers_Clicked");
        }
    }
}

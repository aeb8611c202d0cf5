/*
 * Shows a class division's students ranked for one subject, a page of six at a time, with name
 * search and a link from each student to a report card. OnAppearing fills the subject picker from
 * a local cache or the server; setting the picker's index runs LoadStudentsList, which fetches the
 * ranking for the chosen subject and hands it to DisplayItems. The paging buttons move the
 * displyItemFrom/displyItemTo window and call DisplayItems again, while search filters the whole
 * list outside paging.
 */
using TELRANOR.Core.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRANOR.App.Views.Galravo;

public partial class ClassSubjectGalravoRank : ContentPage
{
    /// <summary>
    /// Current page as a zero-based start and an exclusive end; the end also serves as the last
    /// one-based position in the status label.
    /// </summary>
    private int displyItemFrom, displyItemTo;

    List<Core.Model.Galravo.UserLevel> lstUserLevel = new List<Core.Model.Galravo.UserLevel>();
    Core.Model.Galravo.UserLevel userLevel = new Core.Model.Galravo.UserLevel();

    Core.Model.SchoolDivision selectedSection = new Core.Model.SchoolDivision();
    /// <summary>
    /// Same order as the picker items, so the picker's SelectedIndex indexes this list directly.
    /// </summary>
    List<Core.Model.Subject> lstSubject = new List<Core.Model.Subject>();
    Core.Model.Subject subject = new Core.Model.Subject();
    int onePageItems = 6;
    public ClassSubjectGalravoRank(Core.Model.SchoolDivision selectedSection)
    {
        InitializeComponent();
        this.selectedSection = selectedSection;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        var str = "";
        // The cache key joins the class, board and medium ids, so each combination keeps its own
        // subject list.
        var storeKey = "GalravoSubject" + selectedSection.SchoolClass.ClassId.ToString()
                        + selectedSection.SchoolBoard.BoardId.ToString() + selectedSection.LearningMedium.LearningMediumId.ToString();
        if (!MonkeyCache.FileStore.Barrel.Current.IsExpired(storeKey))
        {
            str = MonkeyCache.FileStore.Barrel.Current.Get<string>(storeKey);
            lstSubject = System.Text.Json.JsonSerializer.Deserialize<List<Core.Model.Subject>>(str);
        }
        else
        {
            lstSubject = await subject.GetGalravoSubject(App.Member.SecurityKey, selectedSection.SchoolClass.ClassId, selectedSection.SchoolBoard.BoardId, selectedSection.LearningMedium.LearningMediumId);
            if (lstSubject.Count > 0)
            {
                // Only a non-empty result is cached, for seven days, so an empty reply is fetched
                // again next time.
                MonkeyCache.FileStore.Barrel.Current.Add(storeKey, System.Text.Json.JsonSerializer.Serialize(lstSubject), TimeSpan.FromDays(7));
            }
        }
        pickSubject.ItemsSource = lstSubject.Select(x => x.SubjectName).ToArray();
        // Selecting the first subject raises SelectedIndexChanged when the index changes, which
        // loads that subject's ranking.
        pickSubject.SelectedIndex = 0;
    }

    private async void LoadStudentsList()
    {
        try
        {
            // Any new subject restarts at the first page, items 0 to 6.
            displyItemFrom = 0;
            displyItemTo = onePageItems;
            if (pickSubject.SelectedIndex != -1)
            {
                lstUserLevel = await userLevel.GetClassSubjectGalravoRank(App.Member.SecurityKey, selectedSection.DivisionId, lstSubject[pickSubject.SelectedIndex].SubjectId);
                DisplayItems();
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, leaving the previous list on screen.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ClassSubjectGalravoRank.LoadStudentsList");
            return;
        }
    }

    private void DisplayItems()
    {
        var takeitems = onePageItems;
        // Six or fewer students fit on one page, so the paging bar is hidden and the whole list
        // shown.
        if (lstUserLevel.Count <= takeitems)
        {
            slPaging.IsVisible = false;
            cvStudents.ItemsSource = lstUserLevel;
            return;
        }
        else
        {
            slPaging.IsVisible = true;
        }

        if (displyItemFrom == 0)
        {
            btnBack.IsEnabled = false;
        }
        else
        {
            btnBack.IsEnabled = true;
        }

        if (displyItemTo >= lstUserLevel.Count)
        {
            btnNext.IsEnabled = false;
            // On the last page the window end runs past the list; with 14 students, from 12 and to
            // 18, takeitems becomes 14 - (18 - 6) = 2 and the end is clamped to 14.
            takeitems = lstUserLevel.Count - (displyItemTo - takeitems);
            displyItemTo = lstUserLevel.Count;
        }
        else
        {
            btnNext.IsEnabled = true;
        }

        lblPagingStatus.Text = "From " + (displyItemFrom + 1) + " to " + displyItemTo + " out of " + lstUserLevel.Count;
        cvStudents.ItemsSource = null;

        // Guards GetRange against a window outside the list; failing that, the full list is shown.
        if (displyItemFrom >= 0 && displyItemFrom < lstUserLevel.Count &&
            takeitems >= 0 && (displyItemFrom + takeitems) <= lstUserLevel.Count)
        {
            List<Core.Model.Galravo.UserLevel> pageUserLevels = lstUserLevel.GetRange(displyItemFrom, takeitems);
            cvStudents.ItemsSource = pageUserLevels;
        }
        else
        {
            cvStudents.ItemsSource = lstUserLevel;
        }
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            // Clearing the search shows the whole unpaged list, not the current page.
            cvStudents.ItemsSource = lstUserLevel;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The search text and the name are lowercased to match. Results bypass paging and the bar
        // keeps its old state.
        cvStudents.ItemsSource = lstUserLevel.Where(list => list.Student.FullName.ToLower().Contains((sbSearch.Text ?? string.Empty).ToLower()));
    }

    private async void cvStudents_SelectionChanged(object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs e)
    {
        var selected = e.CurrentSelection.FirstOrDefault() as Core.Model.Galravo.UserLevel;
        if (selected == null)
        {
            return;
        }
        await Navigation.PushAsync(new ReportCard(selected.Student, true));
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        var selected = (Core.Model.Galravo.UserLevel)((ImageButton)sender).CommandParameter;
        await Navigation.PushAsync(new ReportCard(selected.Student, true));
    }

    private void pickSubject_SelectedIndexChanged(object sender, EventArgs e)
    {
        LoadStudentsList();
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        // Undoes a clamped last page: with to at 14 and from moving 12 to 6, the remainder 14 % 6
        // = 2 brings to back to 12; a full page just steps back six.
        displyItemFrom -= onePageItems;
        var remainder = displyItemTo % onePageItems;
        if (remainder == 0)
        {
            displyItemTo -= onePageItems;
        }
        else
        {
            displyItemTo -= remainder;
        }
        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        // Both ends move by six; DisplayItems clamps the end if it passes the list.
        displyItemFrom += onePageItems;
        displyItemTo += onePageItems;
        DisplayItems();
    }
}

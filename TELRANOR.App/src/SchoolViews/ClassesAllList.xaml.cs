/*
 * Shows one school's class divisions in pages of nine, with a search box and a detail page for the
 * tapped division. OnAppearing reloads the divisions and resets the window to the first page. The
 * Back and Next handlers shift the shared from/to indexes, and DisplayItems then slices the list,
 * sets the button states and writes the status label. Searching, and clearing the search, bind the
 * whole or filtered list directly, outside the paging window.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.SchoolViews;

public partial class ClassesAllList : ContentPage
{
    int displyItemFrom; // variable to set the from index of the view items
    int displyItemTo; // variable to set the to index of the view items

    SchoolDivision classSection = new SchoolDivision();
    List<SchoolDivision> lstClassSection = new List<SchoolDivision>();
    School selectedSchool = new School();

    int onePageItems = 9;
    public ClassesAllList(School selectedSchool)
    {
        InitializeComponent();
        this.selectedSchool = selectedSchool;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            // Each appearance restarts at the first page, so coming back from a pushed page also
            // resets the window.
            displyItemFrom = 0;
            displyItemTo = onePageItems;

            lstClassSection = await classSection.GetClassSectionBySchoolId(App.Member.SecurityKey, selectedSchool.SchoolId, App.Member.SelectedStudent.Language.LanguageId);

            DisplayItems();
        }
        catch (Exception ex)
        {
            // Loading failures are only logged, and the list keeps whatever it held before.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ClassesAllList.OnAppearing");
        }
    }

    private void DisplayItems()
    {
        int show = onePageItems;

        // With nine or fewer divisions the paging controls are hidden and the full list is bound.
        if(lstClassSection.Count <= show)
        {
            slPaging.IsVisible = false;
            cvClass.ItemsSource = lstClassSection;
            return;
        }
        else
        {
            slPaging.IsVisible = true;
        }
        
        if(displyItemFrom == 0)
        {
            btnBack.IsEnabled = false;
        }
        else
        {
            btnBack.IsEnabled = true;
        }

        if(displyItemTo >= lstClassSection.Count)
        {
            btnNext.IsEnabled = false;
            // On the last page, show shrinks to the items left. With 20 items and the window 18 to
            // 27, show = 20 - (27 - 9) = 2 and displyItemTo is clamped to 20.
            show = lstClassSection.Count - (displyItemTo - show);
            displyItemTo = lstClassSection.Count;
        }
        else
        {
            btnNext.IsEnabled = true;
        }

        lblPagingStatus.Text = $"From {displyItemFrom + 1} to {displyItemTo} out of {lstClassSection.Count}";
        
        cvClass.ItemsSource = null;

        // Guards GetRange; if the window falls outside the list, all divisions are bound instead.
        if (displyItemFrom >= 0 && displyItemFrom < lstClassSection.Count && show >= 0 && displyItemFrom + show <= lstClassSection.Count)
        {
            List<SchoolDivision> lstFilteredClass = lstClassSection.GetRange(displyItemFrom, show);

            cvClass.ItemsSource = lstFilteredClass;
        }
        else
        {
            cvClass.ItemsSource = lstClassSection;
        }
    }

    private async void cvClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        SchoolDivision selectedClass = e.CurrentSelection.FirstOrDefault() as SchoolDivision;

        if (selectedClass == null)
        {
            return;
        }

        await Navigation.PushAsync(new ClassDetail(0, selectedClass));
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Emptying the search box rebinds the full, unpaged list.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvClass.ItemsSource = lstClassSection;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // Matches against the lowercased search text, and lowercasing the fields makes the match
        // case-insensitive.
        cvClass.ItemsSource = lstClassSection.Where(list => list.DivisionName.ToLower().Contains(sbSearch.Text.ToLower()) || list.SchoolClass.ClassName.ToLower().Contains(sbSearch.Text.ToLower()) || list.ClassTeacher.FullName.ToLower().Contains(sbSearch.Text.ToLower())
        || list.StudentCapacity.ToString().Contains(sbSearch.Text) || list.TotalEnrollment.ToString().Contains(sbSearch.Text) || list.AppDownload.ToString().Contains(sbSearch.Text));
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom = displyItemFrom - onePageItems;

        // The last page's end may have been clamped, so stepping back subtracts only the
        // remainder. With displyItemTo = 20, rem = 2 and the end becomes 18; a full page end such
        // as 18 drops by nine.
        int rem = displyItemTo % onePageItems;

        if(rem == 0)
        {
            displyItemTo = displyItemTo - onePageItems;
        }
        else
        {
            displyItemTo = displyItemTo - rem;
        }

        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        // Moves the window forward nine; DisplayItems clamps the end if it passes the list size.
        displyItemFrom = displyItemFrom + onePageItems;
        displyItemTo = displyItemTo + onePageItems;

        DisplayItems();
    }

    private void ShortcutMenu_Clicked(object sender, EventArgs e)
    {

    }
}

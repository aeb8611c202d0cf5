/*
 * Shows a division's students ranked by level in pages of six, with a name search and navigation
 * to each student's report card. Each appearance reloads the list from GetClassGalravoRank using
 * the member's security key and the division id, then DisplayItems shows the slice between
 * displyItemFrom and displyItemTo. Back and Next shift that window by six and redraw, while
 * searching shows filtered rows from the whole list without paging.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Galravo;
using System.Linq;

namespace TELRANOR.App.Views.Galravo;

public partial class ClassGalravoRank : ContentPage
{
	List<UserLevel> lstUserLevel=new List<UserLevel>();
	UserLevel userLevel = new UserLevel();
    SchoolDivision selectedSection=new SchoolDivision();
	/// <summary>
	/// Page size and the step by which Back and Next move the window.
	/// </summary>
	int onePageItems = 6;
	int displyItemFrom;
	int displyItemTo;
    public ClassGalravoRank(SchoolDivision selectedSection)
	{
		InitializeComponent();
		this.selectedSection = selectedSection;
		// The first window covers items 0 to 6.
		displyItemTo = onePageItems;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Runs on every appearance, including a return from a report card; the window fields are
        // not reset, so the same page is shown again.
        LoadStudentsList();
    }

    private async void LoadStudentsList()
    {
        try
        {
            lstUserLevel = await userLevel.GetClassGalravoRank(App.Member.SecurityKey,selectedSection.DivisionId);
            DisplayItems();
        }
        catch (Exception ex)
        {
            // On failure the error is logged and the previous list stays on screen.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ClassGalravoRank.LoadStudentsList");
        }
    }

    private void DisplayItems()
    {
		int itemsToDisplay = onePageItems;
        // With six or fewer students the paging bar is hidden and the whole list is shown.
        if (lstUserLevel.Count <= itemsToDisplay)
        {
            slPaging.IsVisible = false;
            cvStudents.ItemsSource= lstUserLevel;
            return;
        }
        else
        {
            slPaging.IsVisible = true;
        }
		if(displyItemFrom==0)
		{
			btnBack.IsEnabled = false;
		}
		else
		{
            btnBack.IsEnabled = true;
        }
		if(displyItemTo>= lstUserLevel.Count)
		{
			btnNext.IsEnabled = false;
			// On the last page the window is shortened to what remains: with 14 students, from 12
			// gives itemsToDisplay = 14 - 12 = 2 and the label reads "From 13 to 14", also when a
			// return from a report card finds to already clamped to 14.
			itemsToDisplay = lstUserLevel.Count - displyItemFrom;
			displyItemTo = lstUserLevel.Count;
		}
		else
		{
			btnNext.IsEnabled=true;
		}
		lblPagingStatus.Text = "From "+(displyItemFrom+1).ToString()+" to "+displyItemTo.ToString()+" out of "+ lstUserLevel.Count.ToString();
		cvStudents.ItemsSource = null;
		// If the window falls outside the list, the full list is shown instead of a slice.
		if (displyItemFrom>=0 && displyItemFrom<lstUserLevel.Count && itemsToDisplay>=0 && displyItemFrom+itemsToDisplay<=lstUserLevel.Count)
		{
            List<UserLevel> displyList = lstUserLevel.GetRange(displyItemFrom, itemsToDisplay);
            cvStudents.ItemsSource = displyList;
        }
		else
		{
            cvStudents.ItemsSource = lstUserLevel;
        }
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Clearing the search restores the full list, not the current page.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvStudents.ItemsSource = lstUserLevel;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // Filter based on the StudentName
        cvStudents.ItemsSource = lstUserLevel
            .Where(list => list.Student.FullName.ToLower()
            .Contains(sbSearch.Text.ToLower()));
    }

    private async void cvStudents_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.CurrentSelection.FirstOrDefault() is UserLevel selectedStudent)
        {
            // Handle the selected student item
            await Navigation.PushAsync(new ReportCard(selectedStudent.Student, true));
        }
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        var button = sender as ImageButton;
        var selectedStudent = button.CommandParameter as UserLevel;
        await Navigation.PushAsync(new ReportCard(selectedStudent.Student, true));
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
		// With 14 students and the window at 12 to 14, the remainder 14 % 6 = 2 sets to 12 and
		// from 6. From 12 to 18, the remainder is 0, giving 6 to 12.
		displyItemFrom-=onePageItems;
		int remainder = displyItemTo % onePageItems;
		if(remainder==0)
		{
            displyItemTo -= onePageItems;
        }
		else
		{
			displyItemTo-=remainder;
		}
        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
       // Here to may pass the list's end; DisplayItems clamps it on the last page.
       displyItemFrom+=onePageItems;
       displyItemTo+=onePageItems;
        DisplayItems();
	}
}

/*
 * Loads every student question into a list and shows it one page of nine at a time, with Back and
 * Next buttons moving a start/end window over the list. Search filters the whole loaded list, not
 * just the current page. Viewing or asking questions sends members who are not signed in to
 * registration first. Opening an answer goes through either a row's button or a selection that has
 * an answer.
 */
using TELRANOR.App.Views.AdViews;
using TELRANOR.App.Views.UserManagement;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class StudentAllQuestion : ContentPage
{
    /// <summary>
    /// Zero-based index of the first question on the current page.
    /// </summary>
    private int displyItemFrom;
    /// <summary>
    /// Exclusive end index of the page, which is also the one-based number of its last shown item.
    /// </summary>
    private int displyItemTo;
    private int onePageItems = 9;
    private List<VGHCStudentQue> lstStudentQue = new List<VGHCStudentQue>();

    public StudentAllQuestion()
	{
		InitializeComponent();	
	}

    protected override async void OnAppearing()
	{
		base.OnAppearing();
		// Each time the page appears, paging resets to the first page and the list is fetched
		// again.
		displyItemFrom = 0;
		displyItemTo = onePageItems;

		try
		{
			lstStudentQue = await new VGHCStudentQue().GetAllStudentQue();
			DisplayItems();
		}		
		catch (Exception ex)
		{
			ExceptionLog.SaveErrorLog(ex, App.Member, "StudentAllQuestion.OnAppearing");
		}
    }
	private async void btnMyQuestions_Clicked(object sender, EventArgs e)
	{
		// With no member, registration is pushed modally and the requested page is not opened.
		if (App.Member == null)
		{
			await Navigation.PushModalAsync(new Registration());
			return;
		}

		await Navigation.PushAsync(new StudentMyQuestion());
	}
	private async void btnNewQuestion_Clicked(object sender, EventArgs e)
	{
		if (App.Member == null)
		{
			await Navigation.PushModalAsync(new Registration());
			return;
		}

        await Navigation.PushAsync(new StudentNewQuestion());
    }
	private async void btnViewAnswer_Clicked(object sender, EventArgs e)
	{
		// The button's CommandParameter carries the question bound to its row.
		VGHCStudentQue stuQue = (sender as Button).CommandParameter as VGHCStudentQue;
        await Navigation.PushAsync(new ViewStudentQueAns(stuQue));
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
		// Clearing the search box shows the full list without paging.
		if (string.IsNullOrWhiteSpace(e.NewTextValue))
			this.cvStudentAllQuestion.ItemsSource = this.lstStudentQue;
	}

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The fields and the query are lowercased, so matching ignores case. The search covers
        // every question, not just the current page.
        this.cvStudentAllQuestion.ItemsSource = this.lstStudentQue
			.Where(list => 
			list.Session.SessionName.ToLower().Contains(this.sbSearch.Text.ToLower()) ||
			list.QueText.ToLower().Contains(this.sbSearch.Text.ToLower()) ||
			list.QueNo.ToString().Contains(this.sbSearch.Text) ||
            list.Student.FirstName.ToLower().Contains(this.sbSearch.Text.ToLower()));
	}

    private async void cvStudentAllQuestion_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        VGHCStudentQue stuQue = e.CurrentSelection.FirstOrDefault() as VGHCStudentQue;
		// Selecting a question without an answer does nothing.
		if (stuQue != null && stuQue.IsAnswerAvailable)
			await Navigation.PushAsync(new ViewStudentQueAns(stuQue));
    }

    private void DisplayItems()
    {
        int range = this.onePageItems;
        // With nine or fewer questions, the paging bar is hidden and everything is shown.
        if (lstStudentQue.Count <= range)
        {
            this.slPaging.IsVisible = false;
            this.cvStudentAllQuestion.ItemsSource = lstStudentQue;
            return;
        }
        this.slPaging.IsVisible = true;

        if (displyItemFrom == 0)
        {
            this.btnBack.IsEnabled = false;
        }
        else
        {
            this.btnBack.IsEnabled = true;
        }

        if (displyItemTo >= lstStudentQue.Count)
        {
            this.btnNext.IsEnabled = false;
            // Last page, e.g. 20 items: from 18, to 27, range = 20 - (27 - 9) = 2, so items 19 to
            // 20 are shown.
            range = lstStudentQue.Count - (displyItemTo - range);
            displyItemTo = lstStudentQue.Count;
        }
        else
        {
            this.btnNext.IsEnabled = true;
        }
        this.lblPagingStatus.Text = "From " + (displyItemFrom + 1) + " to " + displyItemTo + " out of " + lstStudentQue.Count;
        this.cvStudentAllQuestion.ItemsSource = null;
        // GetRange throws if the range runs past the list, so out-of-bounds values fall back to
        // the full list.
        if ((displyItemFrom >= 0 && displyItemFrom < lstStudentQue.Count) && (range >= 0 && displyItemFrom + range <= lstStudentQue.Count))
        {
            List<VGHCStudentQue> rangeItems = lstStudentQue.GetRange(displyItemFrom, range);
            this.cvStudentAllQuestion.ItemsSource = rangeItems;
            return;
        }
        this.cvStudentAllQuestion.ItemsSource = lstStudentQue;
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom = displyItemFrom - this.onePageItems;
        // A partial last page ends off a page boundary, e.g. to 20: 20 % 9 = 2, so to becomes 18.
        int remainder = displyItemTo % this.onePageItems;
        if (remainder == 0)
        {
            displyItemTo = displyItemTo - this.onePageItems;
        }
        else
        {
            displyItemTo = displyItemTo - remainder;
        }
        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        // An overshoot past the list end is clamped by DisplayItems.
        displyItemFrom = displyItemFrom + this.onePageItems;
        displyItemTo = displyItemTo + this.onePageItems;
        DisplayItems();
    }
}

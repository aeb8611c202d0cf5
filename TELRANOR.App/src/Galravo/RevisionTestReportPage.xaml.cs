/*
 * Shows a student's revision tests six at a time. Each time the page appears it resets to the
 * first page, loads the tests for the selected student, and DisplayItems shows the items between
 * the From and To indexes while updating the paging bar. Back and Next move both indexes by one
 * page and then redisplay. Choosing a test opens its answer sheet if the solved count has reached
 * the total, and otherwise opens the assessment.
 */
using TELRANOR.Core.Model.Galravo;

namespace TELRANOR.App.Views.Galravo;

public partial class RevisionTestReportPage : ContentPage
{
	/// <summary>
	/// Page size. displyItemFrom is the inclusive start index of the current window and
	/// displyItemTo its exclusive end; both are kept between DisplayItems and the paging buttons.
	/// </summary>
	private int onePageItems = 6;
	private int displyItemFrom;
	private int displyItemTo;

    private RevisionTest revisionTest = new RevisionTest();
	private List<RevisionTest> lstRevisionTest = new List<RevisionTest>();

	public RevisionTestReportPage()
	{
		InitializeComponent();	
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		// Each appearance restarts at items 0 to 6, even after returning from another page.
		displyItemFrom = 0;
        displyItemTo = onePageItems;
		lstRevisionTest = await revisionTest.GetRevisionTestByStudentId(App.Member.SecurityKey, App.Member.SelectedStudent.StudentId);
		DisplayItems();
	}

	private async void btnNewRevisionTest_Clicked(object sender, EventArgs e)
	{
		await Navigation.PushAsync(new NewRevisionTestPage());
	}

	private async void cvRevisionTest_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		var revisionTest = e.CurrentSelection.FirstOrDefault() as RevisionTest;
		if (revisionTest == null)
			return;

		if(revisionTest.TotalQues <= revisionTest.SolvedQues)
		{
			await Navigation.PushModalAsync(new RevisionTestAnswersheetPage(revisionTest.RevisionTestId, null));
		}
		else
		{
            await Navigation.PushModalAsync(new RevisionAssessmentPage(revisionTest.RevisionTestId, null));
        }
	}

	private void DisplayItems()
	{
		int itemsToDisplay = onePageItems;

		// With six or fewer tests, the paging bar is hidden and the whole list is bound without
		// slicing.
		if(lstRevisionTest.Count <= onePageItems)
		{
			slPaging.IsVisible = false;
			cvRevisionTest.ItemsSource = lstRevisionTest;
		}
		else
		{
			slPaging.IsVisible = true;
			if(displyItemFrom == 0)
			{
				btnBack.IsEnabled = false;
			}
			else
			{
				btnBack.IsEnabled = true;
			}

			if(displyItemTo >= lstRevisionTest.Count)
			{
				btnNext.IsEnabled = false;
				// When the last page is partial, itemsToDisplay shrinks to the leftover count, e.g.
				// 14 items, To=18: itemsToDisplay = 14 - (18 - 6) = 2, and To is clamped to 14.
				itemsToDisplay = lstRevisionTest.Count - (displyItemTo - itemsToDisplay);
				displyItemTo = lstRevisionTest.Count;
			}
			else
			{
				btnNext.IsEnabled = true;
			}

			lblPagingStatus.Text = "From " + (displyItemFrom + 1).ToString() + " to " + (displyItemTo).ToString() + " out of " + lstRevisionTest.Count.ToString();
			
			cvRevisionTest.ItemsSource = null;
			
			// This range check keeps GetRange inside the list; if it fails, the full list is shown
			// instead.
			if (displyItemFrom >= 0 && displyItemFrom < lstRevisionTest.Count && itemsToDisplay >= 0 && displyItemFrom + itemsToDisplay <= lstRevisionTest.Count)
			{
				List<RevisionTest> lstRevisionTestPage = lstRevisionTest.GetRange(displyItemFrom, itemsToDisplay);
				cvRevisionTest.ItemsSource = lstRevisionTestPage;
			}
			else
			{
                cvRevisionTest.ItemsSource = lstRevisionTest;
            }
		}
	}

	private void btnBack_Clicked(object sender, EventArgs e)
	{
		displyItemFrom = displyItemFrom - onePageItems;
		// After a partial last page, To was clamped to Count, so subtracting the remainder brings
		// it back to a page boundary: with 14 items and To=14, the remainder is 2, giving To=12
		// and From=6.
		var remainder = displyItemTo % onePageItems;
		if(remainder == 0)
		{
			displyItemTo = displyItemTo - onePageItems;
		}
		else
		{
            displyItemTo = displyItemTo - remainder;
        }
		DisplayItems();
	}

	private void btnNext_Clicked(object sender, EventArgs e)
	{
		// To can pass Count here; DisplayItems clamps it.
		displyItemFrom = displyItemFrom + onePageItems;
		displyItemTo = displyItemTo + onePageItems;
        DisplayItems();
	}
}

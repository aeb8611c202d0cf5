/*
 * Loads every expert question each time the page appears and shows them five at a time, with back
 * and next buttons and a search that filters the whole list. OnAppearing resets the window and
 * fetches the list. DisplayItems then reads the shared fields displyItemFrom, displyItemTo and
 * lstExpertQue to choose the visible slice, the status text and which paging buttons are enabled.
 * The back and next handlers shift that window before calling it again. Giving an answer or
 * opening your own answers needs a member; without one a registration page opens modally.
 */
using TELRANOR.App.Views.AdViews;
using TELRANOR.App.Views.UserManagement;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.VidnyanGanga;
using System.Linq;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace TELRANOR.App.Views.VidnyanGanga;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ExpertAllQuestions : ContentPage
{
    /// <summary>
    /// The window is half-open: from is the zero-based index of the first shown item, and to is one
    /// past the last one, which is also the one-based end number in the status label.
    /// </summary>
    int displyItemFrom, displyItemTo;
    int onePageItems = 5;

    List<VGHCExpertQue> lstExpertQue = new List<VGHCExpertQue>();

    public ExpertAllQuestions()
	{
		InitializeComponent();
	}



    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // Each appearance resets the window, so coming back from another page starts again at the
        // first page.
        displyItemFrom = 0;
        displyItemTo = onePageItems;

        try
        {
            var objVGHCExpertQue = new VGHCExpertQue();

            lstExpertQue = await objVGHCExpertQue.GetAllExpertQue();

            DisplayItems();
        }
        catch (Exception ex)
        {
            // On failure the previously loaded list is kept and not redisplayed.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ExpertAllQuestions.OnAppearing");
        }
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Clearing the box shows the full list, not the current page.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvExpertAllQuestion.ItemsSource = lstExpertQue;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // sbSearch.Text and the fields are lowercased, so matching ignores case. A null session
        // name or question text throws.
        cvExpertAllQuestion.ItemsSource = lstExpertQue.Where(list => list.Session.SessionName.ToLower().Contains(sbSearch.Text.ToLower()) || list.QueText.ToLower().Contains(sbSearch.Text.ToLower()));
    }

    private async void btnGiveAnswer_Clicked(object sender, EventArgs e)
    {
        if (App.Member == null)
        {
            await Navigation.PushModalAsync(new Registration());
        }
        else
        {
            // The button's CommandParameter carries the question bound to its row.
            VGHCExpertQue objVGHCExpertQue = (sender as Button).CommandParameter as VGHCExpertQue;
            await Navigation.PushAsync(new ExpertQuestionAnswer(objVGHCExpertQue));
        }
    }

    private async void btnMyAnswers_Clicked(object sender, EventArgs e)
    {
        if (App.Member == null)
        {
            await Navigation.PushModalAsync(new Registration());
        }
        else
        {
            await Navigation.PushAsync(new ExpertMyAnswer());
        }
    }

    private async void btnViewAnswer_Clicked(object sender, EventArgs e)
    {
        VGHCExpertQue objVGHCExpertQue = (sender as Button).CommandParameter as VGHCExpertQue;
        await Navigation.PushAsync(new ExpertQueAllAnswer(objVGHCExpertQue));
    }


    private void DisplayItems()
    {
        int itemsToDisplay = onePageItems;
        // With five or fewer items, the paging bar is hidden and the whole list is shown.
        if (lstExpertQue.Count <= itemsToDisplay)
        {
            slPaging.IsVisible = false;
            cvExpertAllQuestion.ItemsSource = lstExpertQue;
            return;
        }
        slPaging.IsVisible = true;
        if (displyItemFrom == 0)
        {
            btnBack.IsEnabled = false;
        }
        else
        {
            btnBack.IsEnabled = true;
        }

        if (displyItemTo >= lstExpertQue.Count)
        {
            btnNext.IsEnabled = false;
            
            // On the last page the window is clamped to the list end and the take count shrinks to
            // the leftover items, e.g. 12 items, from 10, to 15:
            // itemsToDisplay = 12 - (15 - 5) = 2, showing items 11 to 12.
            itemsToDisplay = lstExpertQue.Count - (displyItemTo - itemsToDisplay);
            displyItemTo = lstExpertQue.Count;

        }
        else
        {
            btnNext.IsEnabled = true;
        }

        lblPagingStatus.Text = "From " + (displyItemFrom + 1).ToString() + " to " + displyItemTo.ToString() + " out of " + lstExpertQue.Count.ToString();


        cvExpertAllQuestion.ItemsSource = null;
        // GetRange throws on an out-of-range index or count, so the slice is checked first, and
        // the whole list is the fallback.
        if (displyItemFrom >= 0 && displyItemFrom < lstExpertQue.Count && itemsToDisplay >= 0 && displyItemFrom + itemsToDisplay <= lstExpertQue.Count)
        {
            var pageQuestions = lstExpertQue.GetRange(displyItemFrom, itemsToDisplay);
            cvExpertAllQuestion.ItemsSource = pageQuestions;
        }
        else
        {
            cvExpertAllQuestion.ItemsSource = lstExpertQue;
        }
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom = displyItemFrom - onePageItems;
        // After a clamped last page, to is not a multiple of five, so it drops back to the
        // previous multiple. For example, with to at 12, 12 % 5 = 2, so to becomes 10 while from
        // goes from 10 to 5, showing items 6 to 10.
        int remainder = displyItemTo % onePageItems;
        if (remainder == 0)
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
        // Both ends move forward by five, and DisplayItems clamps the end if it passes the list.
        displyItemFrom = displyItemFrom + onePageItems;
        displyItemTo = displyItemTo + onePageItems;
        DisplayItems();
    }
}

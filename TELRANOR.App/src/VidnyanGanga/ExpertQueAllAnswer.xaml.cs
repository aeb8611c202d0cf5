/*
 * Shows every expert answer to one question, five at a time. The constructor stores the question.
 * Each time the page appears, OnAppearing goes back to the first page, fills the question and
 * session labels, loads the answers by question id and calls DisplayItems. Back and Next move the
 * displyItemFrom and displyItemTo window by onePageItems and redraw. Tapping an answer's button
 * opens ViewExpertQueAns for that answer, and any error during loading is written to the error
 * log.
 */
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class ExpertQueAllAnswer : ContentPage
{
    /// <summary>
    /// Zero-based start index of the current page; displyItemTo is the exclusive end, cut down to
    /// the answer count on the last page.
    /// </summary>
    private int displyItemFrom;
    private int displyItemTo;
    private int onePageItems = 5;

    private List<VGHCExpertQueAns> lstAnswer = new List<VGHCExpertQueAns>();
    private VGHCExpertQue selectedExpertQue = new VGHCExpertQue();

    public ExpertQueAllAnswer(VGHCExpertQue selectedExpertQue)
    {
        InitializeComponent();
        this.selectedExpertQue = selectedExpertQue;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Reset on every appearance, so coming back from an answer page shows the first page
        // again.
        displyItemFrom = 0;
        displyItemTo = onePageItems;

        try
        {
            lblQuestion.Text = "Que: " + selectedExpertQue.QueText;
            lblSession.Text = "Session: " + selectedExpertQue.Session.SessionName;
            lstAnswer = await new VGHCExpertQueAns().GetExpertQueAnsByQuestionId(selectedExpertQue.QueId);
            DisplayItems();
        }
        catch (Exception ex)
        {
            TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "ExpertQueAllAnswer.OnAppearing");
        }
    }

    private async void btnviewAnswer_Clicked(object sender, EventArgs e)
    {
        // The button's CommandParameter carries the answer bound to its row.
        VGHCExpertQueAns ques = (sender as Button).CommandParameter as VGHCExpertQueAns;
        await Navigation.PushAsync(new ViewExpertQueAns(ques, selectedExpertQue));
    }

    #region Display Item Paging

    private void DisplayItems()
    {
        int displayCount = onePageItems;
        // With five or fewer answers the whole list is shown and the paging bar is hidden.
        if (lstAnswer.Count <= displayCount)
        {
            slPaging.IsVisible = false;

            cvExpertQueAllAnswer.ItemsSource = lstAnswer;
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

        if (displyItemTo >= lstAnswer.Count)
        {
            btnNext.IsEnabled = false;
            // On the last page displyItemTo has run past the end; with 12 answers and displyItemTo
            // at 15, displayCount becomes 12 - (15 - 5) = 2 and displyItemTo becomes 12, showing
            // items 11 to 12.
            displayCount = lstAnswer.Count - (displyItemTo - displayCount);
            displyItemTo = lstAnswer.Count;
        }
        else
        {
            btnNext.IsEnabled = true;
        }
        lblPagingStatus.Text = "From " + (displyItemFrom + 1) + " to " + displyItemTo + " out of " + lstAnswer.Count;

        cvExpertQueAllAnswer.ItemsSource = null;

        if (displyItemFrom >= 0 && displyItemFrom < lstAnswer.Count &&
            displayCount >= 0 && displyItemFrom + displayCount <= lstAnswer.Count)
        {
            List<VGHCExpertQueAns> lstDisplay = lstAnswer.GetRange(displyItemFrom, displayCount);
            cvExpertQueAllAnswer.ItemsSource = lstDisplay;
        }
        else
        {
            // If the window falls outside the list, the full list is shown instead.
            cvExpertQueAllAnswer.ItemsSource = lstAnswer;
        }
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom -= onePageItems;
        // A short last page ends at the answer count, not at a multiple of five; with displyItemTo
        // at 12 the remainder is 2, so it drops to 10, while after a full page it drops by five.
        int remainder = displyItemTo % onePageItems;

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
        displyItemFrom += onePageItems;
        displyItemTo += onePageItems;
        DisplayItems();
    }

    #endregion Display Item Paging
}

/*
 * Shows unanswered student questions in pages of five, with search and a way to answer each one.
 * OnAppearing loads the list and resets the window to the first page. DisplayItems renders the
 * window set by displyItemFrom and displyItemTo, and the Back and Next handlers move that window
 * before calling it again. The search handlers skip paging and bind the whole list, or a filtered
 * view of it, directly.
 */
using TELRANOR.App.Views.UserManagement;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.VidnyanGanga;
using System.Linq;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class StudentUnAnsweredQuestions : ContentPage
{
    int onePageItems = 5;
    /// <summary>
    /// Zero-based start index and exclusive end index of the current page within lstStudentQue.
    /// </summary>
    int displyItemFrom;
    int displyItemTo;
    List<VGHCStudentQue> lstStudentQue = new List<VGHCStudentQue>();
    public StudentUnAnsweredQuestions()
    {
        InitializeComponent();
    }
    protected  override async void OnAppearing()
    {
        base.OnAppearing();
        // Each appearance starts again at the first page, covering indexes 0 to 5.
        displyItemFrom = 0;
        displyItemTo = onePageItems;
        try
        {
            lstStudentQue = await new VGHCStudentQue().GetUnansweredStudentQue();
            DisplayItems();


        }
        catch (Exception e)
        {
            ExceptionLog.SaveErrorLog(e, App.Member!, "StudentUnAnsweredQuestions.OnAppearing");
        }

    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Clearing the search box binds the whole list at once rather than the current page.
        if(string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            cvStudentAllQuestion.ItemsSource = lstStudentQue;
        }
     
        
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // The item fields and the query are lowercased, so matching ignores case.
        cvStudentAllQuestion.ItemsSource = lstStudentQue.Where(list => list.Session.SessionName.ToLower().Contains(sbSearch.Text.ToLower())
                                                                    || list.QueText.ToLower().Contains(sbSearch.Text.ToLower())
                                                                    || list.QueNo.ToString().Contains(sbSearch.Text)
                                                                    || list.Student.FirstName.ToLower().Contains(sbSearch.Text.ToLower()));
    }

    private async void btnGiveAnswer_Clicked(object sender, EventArgs e)
    {

        // Without a signed-in member, registration opens modally instead of the answer page.
        if (App.Member == null)
        {
            await Navigation.PushModalAsync(new Registration());
        }
        else
        {
            Button btn = sender as Button;
            // The question to answer comes from the clicked button's CommandParameter.
            VGHCStudentQue studentQue = btn!.CommandParameter as VGHCStudentQue;
            await Navigation.PushAsync(new StudentQuestionAnswer(studentQue!));
        }
     
    }
    private void DisplayItems()
    {
        int totalitems = onePageItems;
        if (lstStudentQue.Count <= totalitems)
        {
            slPaging.IsVisible = false;
            cvStudentAllQuestion.ItemsSource = lstStudentQue;
        }
        else
        {
            slPaging.IsVisible = true;
            if (displyItemFrom == 0)
            {
                btnBack.IsEnabled = false;
            }
            else
            {
                btnBack.IsEnabled = true;
            }

            // On the last page the end index overshoots the count, so totalitems becomes the
            // remainder. For example, 12 items with from 10 and to 15 gives 12 - (15 - 5) = 2
            // items, and to becomes 12.
            if (displyItemTo >= lstStudentQue.Count)
            {
                btnNext.IsEnabled = false;
                totalitems = lstStudentQue.Count - (displyItemTo - totalitems);
                displyItemTo = lstStudentQue.Count;
            }
            else
            {
                btnNext.IsEnabled = true;
            }
            lblPagingStatus.Text = $"From {displyItemFrom + 1} to {displyItemTo} out of {lstStudentQue.Count}";
            cvStudentAllQuestion.ItemsSource = null;
            // GetRange runs only when the window fits inside the list; otherwise the whole list is
            // shown.
            if (displyItemFrom >= 0 && displyItemFrom < lstStudentQue.Count && totalitems >= 0 && (displyItemFrom + totalitems) <= lstStudentQue.Count)
            {
                List<VGHCStudentQue> studentQue = lstStudentQue.GetRange(displyItemFrom, totalitems);
                cvStudentAllQuestion.ItemsSource = studentQue;

            }
            else
            {
                cvStudentAllQuestion.ItemsSource = lstStudentQue;
            }
        }

    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        displyItemFrom -= onePageItems;
        // A short last page leaves to off a multiple of five, so only the remainder is removed.
        // For example, to 12 gives mod 2, so to becomes 10 and from becomes 5, showing items 6 to
        // 10.
        int mod = displyItemTo % onePageItems;
        if (mod == 0)
        {
            displyItemTo -= onePageItems;
        }
        else
        {
            displyItemTo -= mod;
        }
        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        // Both bounds move by one page, and DisplayItems clamps the end to the count.
        displyItemFrom += onePageItems;
        displyItemTo += onePageItems;
        DisplayItems();
    }
}

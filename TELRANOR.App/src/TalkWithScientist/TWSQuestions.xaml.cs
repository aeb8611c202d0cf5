/*
 * Shows the questions already asked for one competition's talk-with-scientist session, five per
 * page, and lets a signed-in member submit a new question. OnAppearing resets the page window and
 * calls LoadQuestions, which fetches the list and hands it to DisplayItems. DisplayItems puts the
 * current window of the list into the collection view. Back and Next shift the window fields and
 * call DisplayItems again. A successful save reloads the list but leaves the window fields as they
 * were.
 */
using TELRANOR.App.Views.UserManagement;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Competition;
using TELRANOR.Core.Model.TalkWithScientist;
using Microsoft.Maui.Layouts;

namespace TELRANOR.App.Views.TalkWithScientist;

public partial class TWSQuestions : ContentPage
{
	public TWSQuestions(CompetitionActivity selectedCompetition)
	{
		InitializeComponent();
        this.selectedCompetition = selectedCompetition;
    }

	/// <summary>
	/// Field initializers run before the constructor body, so this default is replaced by the
	/// competition passed to the constructor.
	/// </summary>
	CompetitionActivity selectedCompetition = new CompetitionActivity();
	TELRANOR.Core.Model.TalkWithScientist.Question question=new TELRANOR.Core.Model.TalkWithScientist.Question();
    List<TELRANOR.Core.Model.TalkWithScientist.Question> lstQuestion = new List<TELRANOR.Core.Model.TalkWithScientist.Question>();
	int onePageItems = 5;
	int displyItemFrom;
	int displyItemTo;

    protected override void OnAppearing()
    {
        base.OnAppearing();
		// Each appearance starts again at the first page, covering items 0 up to 5.
		displyItemFrom = 0;
		displyItemTo = onePageItems;
        LoadQuestions();
    }

    /// <summary>
    /// Nothing awaits this async void method, so it catches and logs its own errors. DisplayItems
    /// runs only after the fetch completes.
    /// </summary>
    async void LoadQuestions()
    {

        try
        {
            imgBanner.Source = Setting.competitionURI + selectedCompetition.BannerFile;
            sltws.BindingContext = selectedCompetition;
            lstQuestion = await question.GetTWSQuestions(selectedCompetition.CompetitionId);
            DisplayItems();

        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex,App.Member,"TWSQuestions.OnAppearing");
        }

    }

    async void btnSaveQuestion_Clicked(System.Object sender, System.EventArgs e)
    {
        // A visitor without a member record is sent to the registration page and nothing is saved.
        if(App.Member==null)
        {
            await Navigation.PushModalAsync(new Registration());
            return;
		}
        try
        {
            if (!string.IsNullOrEmpty(txtQuestion.Text))
            {
                // The button is disabled during the save so it can't be submitted twice, and it is
                // re-enabled in both result branches.
                btnSaveQuestion.IsEnabled = false;
                if(await question.Save(App.Member.SecurityKey, txtQuestion.Text, selectedCompetition.CompetitionId, App.Member.SelectedStudent.StudentId)==true)
                {
                    await DisplayAlert(App.AppName, "Your question sumitted successfully.", "Ok");
                    txtQuestion.Text = "";
                    btnSaveQuestion.IsEnabled = true;
                    LoadQuestions();
                }
                else
                {
                    await DisplayAlert(App.AppName, "Your question not sumitted successfully. Try again.", "Ok");
                    btnSaveQuestion.IsEnabled = true;
                }

            }
            else
            {
                await DisplayAlert(App.AppName, "Please fill all required values.", "Ok");
            }
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex,App.Member,"TWSQuestions.btnSaveQuestion_Clicked");
        }
    }

    void DisplayItems()
    {
        var itemsToDisplay = onePageItems;

        // A list that fits on one page is shown whole and the paging controls are hidden.
        if (lstQuestion.Count <= itemsToDisplay)
        {
            slPaging.IsVisible = false;
            cvQuestion.ItemsSource = lstQuestion;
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
        if (displyItemTo >= lstQuestion.Count)
        {
            btnNext.IsEnabled = false;
            // This trims the last page. For 12 questions and a window of 10 to 15, 12 - (15 - 5) =
            // 2 items are shown and the end becomes 12, so the label reads "From 11 to 12 out of
            // 12".
            itemsToDisplay = lstQuestion.Count - (displyItemTo - itemsToDisplay);
            displyItemTo = lstQuestion.Count;
        }
        else
        {
            btnNext.IsEnabled = true;
        }
        lblPagingStatus.Text = "From " + (displyItemFrom + 1) + " to " + displyItemTo + " out of " + lstQuestion.Count;
        cvQuestion.ItemsSource = null;
        // GetRange throws when the range leaves the list, so an out-of-bounds window falls back to
        // showing the full list.
        if (displyItemFrom >= 0 && displyItemFrom < lstQuestion.Count && itemsToDisplay >= 0 && (displyItemFrom + itemsToDisplay) <= lstQuestion.Count)
        {
            List<TELRANOR.Core.Model.TalkWithScientist.Question> subQuestions = new List<TELRANOR.Core.Model.TalkWithScientist.Question>();
            subQuestions = lstQuestion.GetRange(displyItemFrom, itemsToDisplay);
            cvQuestion.ItemsSource = subQuestions;
        }
        else
        {
            cvQuestion.ItemsSource = lstQuestion;
        }
    }
    void btnBack_Clicked(System.Object sender, System.EventArgs e)
    {
        displyItemFrom -= onePageItems;
        // This undoes a trimmed end. For an end of 12, the remainder is 2, so the end returns to
        // 10 while the start drops from 10 to 5.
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

    void btnNext_Clicked(System.Object sender, System.EventArgs e)
    {
        // Both bounds move forward by one page, and DisplayItems clamps the end to the list
        // length.
        displyItemFrom += onePageItems;
        displyItemTo += onePageItems;
        DisplayItems();
    }
}

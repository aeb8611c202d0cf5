/*
 * Shows a picker of sessions and a paged list of the activity videos for the chosen session, five
 * per page. Sessions load when the page appears, and choosing a session fetches its videos.
 * Choosing a session also resets the page window and calls DisplayItems, which the Back and Next
 * buttons reuse after moving that window. Opening a video hands its link to the system browser.
 * Viewing your own videos or uploading one needs a signed-in member; otherwise the registration
 * page opens instead.
 */
using System.Collections.Generic;
using System.Linq;
using TELRANOR.Core.Model.VidnyanGanga;

namespace TELRANOR.App.Views.VidnyanGanga;

public partial class AllActivityVideo : ContentPage
{
	/// <summary>
	/// Page size; paging, the window reset and the Back arithmetic all step by this value.
	/// </summary>
	int onePageItems = 5;
	List<VGHCSession> lstSession = new List<VGHCSession>();
	List<VGHCActivityVideo> lstVideo = new List<VGHCActivityVideo>();
    /// <summary>
    /// Zero-based start of the current page; with displyItemTo as the exclusive end it forms the
    /// window passed to GetRange.
    /// </summary>
    int displyItemFrom;
    int displyItemTo;

    public AllActivityVideo()
	{
		InitializeComponent();
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
        this.displyItemFrom = 0;
        this.displyItemTo = onePageItems;
        try
        {
            // Selecting index 0 on the freshly loaded sessions triggers
            // pickSelectSession_SelectedIndexChanged, which loads that session's videos.
            lstSession = await new VGHCSession().GetHCSession();
            pickSelectSession.ItemsSource = lstSession.Select(x => x.SessionName).ToArray();
            pickSelectSession.SelectedIndex = 0;
        }
         catch (Exception ex) { TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "AllActivityVideo.OnAppearing"); }
	}

	private async void btnViewVideoLink_Clicked(object sender, EventArgs e)
	{
		try
		{
			// The button's CommandParameter carries the video item whose link is opened.
			await Browser.OpenAsync(((sender as Button).CommandParameter as VGHCActivityVideo).VideoLink, BrowserLaunchMode.SystemPreferred);
		}
        catch (Exception ex) { TELRANOR.Core.Helper.ExceptionLog.SaveErrorLog(ex, App.Member, "AllActivityVideo.btnViewVideoLink_Clicked"); }
    }

	private async void pickSelectSession_SelectedIndexChanged(object sender, EventArgs e)
	{
		// An index of -1 means nothing is selected, so no fetch is made.
		if(pickSelectSession.SelectedIndex != -1)
		{
			
			lstVideo = await new VGHCActivityVideo().GetActivityVideoBySessionId(lstSession[pickSelectSession.SelectedIndex].SessionId);
            this.displyItemFrom = 0;
            this.displyItemTo = onePageItems;
            DisplayItems();

        }
	}
	
	private async void btnMyVideos_Clicked(object sender, EventArgs e)
	{
        // Without a member, the registration page opens modally instead.
        if (App.Member == null)
        {
            await Navigation.PushModalAsync(new UserManagement.Registration());

            return;
        }
        await Navigation.PushAsync(new MyActivityVideo());
	}

	private async void btnUploadVideos_Clicked(object sender, EventArgs e)
	{ 
        if (App.Member == null)
        {
            await Navigation.PushModalAsync(new UserManagement.Registration());

            return;
        }
        await Navigation.PushAsync(new SubmitActivityVideo());
	}

    private void DisplayItems()
    {
        int step = onePageItems;
        // Five or fewer videos fit on one page, so the paging bar is hidden.
        if (lstVideo.Count <= step)
        {
            this.slPaging.IsVisible = false;
            this.cvAllActivityVideo.ItemsSource = lstVideo;
        }
        else
        {
            this.slPaging.IsVisible = true;
            if (this.displyItemFrom == 0)
            {
                this.btnBack.IsEnabled = false;
            }
            else
            {
                this.btnBack.IsEnabled = true;
            }
            if (this.displyItemTo >= lstVideo.Count)
            {
                this.btnNext.IsEnabled = false;
                // On the last page step becomes the count left: with 12 videos the window 10–15
                // gives step 12 − 10 = 2, and the end is clamped to 12.
                step = lstVideo.Count - (this.displyItemTo - step);
                this.displyItemTo = lstVideo.Count;
            }
            else
            {
                this.btnNext.IsEnabled = true;
            }
            this.lblPagingStatus.Text = "From " + (this.displyItemFrom + 1).ToString() + " to " + this.displyItemTo.ToString() + " out of " + lstVideo.Count.ToString();
            this.cvAllActivityVideo.ItemsSource = null;
            // If the window falls outside the list, the whole list is shown.
            if (this.displyItemFrom >= 0 && this.displyItemFrom < lstVideo.Count
                && step >= 0 && (this.displyItemFrom + step) <= lstVideo.Count)
            {
                List<VGHCActivityVideo> displayList = lstVideo.GetRange(this.displyItemFrom, step).ToList();
                this.cvAllActivityVideo.ItemsSource = displayList;
            }
            else
            {
                this.cvAllActivityVideo.ItemsSource = lstVideo;
            }
        }
    }

    private void btnBack_Clicked(object sender, EventArgs e)
    {
        this.displyItemFrom -= onePageItems;
        // After a clamped last page the end is not a multiple of five: 12 % 5 = 2, so it drops
        // back to 10, not 7.
        var rem = this.displyItemTo % onePageItems;
        if (rem == 0)
        {
            this.displyItemTo -= onePageItems;
        }
        else
        {
            this.displyItemTo -= rem;
        }
        DisplayItems();
    }

    private void btnNext_Clicked(object sender, EventArgs e)
    {
        this.displyItemFrom += onePageItems;
        this.displyItemTo += onePageItems;
        DisplayItems();
    }
}

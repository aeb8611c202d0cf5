/*
 * Shows the contacts for one call status and lets the user dial, search, log calls, export
 * contacts, and add or edit referrals. OnAppearing reloads the list through GetCallingList every
 * time the page becomes visible. It then restores the row saved under the calllingListIndex
 * preference. The view-log and save-log handlers save the tapped contact's index there before
 * opening a modal page, so returning selects and scrolls back to that row. Search filters only the
 * list already loaded in memory.
 */
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
namespace TELRANOR.App.Views.Sales;
using TELRANOR.Core.Model;
using TELRANOR.Core.Repository;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class CallingList : ContentPage
{
    #region Variables
    /// <summary>
    /// lstContact is the full loaded list, and the search results are built from it.
    /// </summary>
    List<CallingContact> lstContact = new(); Status selectedStatus = new();

    #endregion

    #region Constructor
    /// <summary>
    /// The status supplies both the page title and the id used to fetch contacts.
    /// </summary>
    public CallingList(Status status)
    {
        InitializeComponent();
        this.Title = "Call Status: " + status.StatusName;
        selectedStatus = status;
        
    }
    #endregion

    #region Events

    protected async override void OnAppearing()
    {
        base.OnAppearing();

        lstContact = await new CallingContact().GetCallingList(App.Member.SecurityKey, selectedStatus.StatusId);
        this.cvContacts.ItemsSource = lstContact;
        if (Preferences.ContainsKey("calllingListIndex"))
        {
            int i = Preferences.Get("calllingListIndex", 0);
            // The index is bounds-checked because the reloaded list may be shorter than when it
            // was saved.
            if (i >= 0 && i < lstContact.Count)
            {
                this.cvContacts.SelectedItem = lstContact[i];
                this.cvContacts.ScrollTo(i);
            }
        }
    }

    private async void ibCall_Clicked(object sender, EventArgs e)
    {
        try
        {
            CallingContact contact = (sender as Button).CommandParameter as CallingContact;
            // Only numbers of exactly ten characters are dialled; any other length shows the alert
            // instead.
            if (contact.MobileNo != "" && contact.MobileNo.Length == 10)
            {
                PhoneDialer.Open(contact.MobileNo);
            }
            else
                await this.DisplayAlert(App.AppName, "Mobile No not available.", "Ok");
        }
        catch(Exception ex)
        {
            await this.DisplayAlert(App.AppName, (ex.InnerException ?? ex).ToString(), "Ok");
        }
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Clearing the box restores the full list, but typing text does not filter until search is
        // pressed.
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            this.cvContacts.ItemsSource = lstContact;
        }
    }

    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // Each field and the typed text are lowercased before matching.
        this.cvContacts.ItemsSource = lstContact
            .Where(list => list.CustomerName.ToLower().Contains(this.sbSearch.Text.ToLower()) ||
                           list.MobileNo.ToLower().Contains(this.sbSearch.Text.ToLower()) ||
                           list.AlternateNo.ToLower().Contains(this.sbSearch.Text.ToLower()) ||
                           list.Status.StatusName.ToLower().Contains(this.sbSearch.Text.ToLower()) ||
                           list.LastRemark.ToLower().Contains(this.sbSearch.Text.ToLower()));
    }

    private async void btnViewLog_Clicked(object sender, EventArgs e)
    {        

        Button btn = sender as Button;
        CallingContact contact = btn.CommandParameter as CallingContact;
        // FindIndex gives -1 when no contact matches, and OnAppearing then skips restoring the
        // selection.
        int i = lstContact.FindIndex(s => s.AllocationId == contact.AllocationId);
        Preferences.Set("calllingListIndex", i);
        await Navigation.PushModalAsync(new CallingHistory(contact.AllocationId));

    }

    private async void btnSaveLog_Clicked(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        CallingContact contact = btn.CommandParameter as CallingContact;
        int i = lstContact.FindIndex(s => s.AllocationId == contact.AllocationId);
        Preferences.Set("calllingListIndex", i);
        bool isAssign = false;
        // With status "New", 9 loaded contacts give isAssign true and 10 give false.
        if (selectedStatus.StatusName == "New" && lstContact.Count < 10)
            isAssign = true;
        await Navigation.PushModalAsync(new NewCallLog(contact, isAssign));
    }
   
    private async void btnDownloadContacts_Clicked(object sender, EventArgs e)
    {
        // The file is opened only when generation reports success, and its path is vcardPath
        // followed by the member id and ".vcf".
        if (await new CallingContact().GenerateVCardFile(App.Member.SecurityKey))
            await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(Setting.vcardPath + App.Member.MemberId + ".vcf");
    }

    private async void btnAddReferral_Clicked(object sender, EventArgs e)
    {
        // Passing null opens the referral page with no existing contact.
        await Navigation.PushModalAsync(new NewReferral(null));
    }


    private async void btnEditContact_Clicked(object sender, EventArgs e)
    {
        Button button = sender as Button;
        CallingContact contact = button.CommandParameter as CallingContact;
        await Navigation.PushModalAsync(new NewReferral(contact));
    }

    #endregion
}

/*
 * Records the outcome of a telesales call for one contact, shown as a modal page. On appearing, it
 * loads the "Telesales" statuses and lists their names in the status picker, keeping the list so a
 * picker index maps back to a status id. The checkbox decides whether a next-call date and time
 * are sent and enables their controls. Submit builds a new CallLog from the contact, chosen
 * status, remark and allocation flag, saves it, and closes the modal on success.
 */
using TELRANOR.Core.Model;
using System.Text.Json;

namespace TELRANOR.App.Views.Sales;

public partial class NewCallLog : ContentPage
{
	/// <summary>
	/// Used only to call Save; the data that gets saved is a separate object built on each submit.
	/// </summary>
	private CallLog callLog = new CallLog();
	private CallingContact selectedContact;
	/// <summary>
	/// Kept in the same order as the picker items, so picker index i is lstStatus[i] at submit
	/// time.
	/// </summary>
	private List<Status> lstStatus = new List<Status>();

	/// <summary>
	/// Set by the checkbox; decides whether NextCallingDate is filled.
	/// </summary>
	bool isScheduleNextCall;
    bool IsAllocateCalls;
    
    public NewCallLog(CallingContact callingContact, bool IsAllocateCalls)
	{
		InitializeComponent();
		this.selectedContact = callingContact;
        this.IsAllocateCalls = IsAllocateCalls;
	}


    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // If this fails, the error is logged and the picker stays empty, so submit keeps
            // asking for a status.
            lstStatus = await new Status().GetStatusByType(App.Member.SecurityKey, "Telesales");
            pickStatus.ItemsSource = lstStatus.Select(x => x.StatusName).ToArray();
            // Scheduling controls stay disabled until the checkbox is checked.
            slNextCallTime.IsEnabled = false;
        }
        catch (Exception ex)
        {
            Core.Helper.ExceptionLog.SaveErrorLog(ex,App.Member, "NewCallLog.OnAppearing");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (pickStatus.SelectedIndex != -1)
            {
                // Disabled so the save can't be started twice; every outcome below re-enables it.
                btnSubmit.IsEnabled = false;
                CallLog callLog = new CallLog();
                callLog.SecurityKey = App.Member.SecurityKey;
                callLog.Contact = new CallingContact();
                callLog.Contact.AllocationId = selectedContact.AllocationId;
                callLog.Contact.CallingCustomer = new Member();
                callLog.Contact.CallingCustomer.MemberId = selectedContact.CallingCustomer.MemberId;
                callLog.Contact.AllocationId = selectedContact.AllocationId;
                callLog.Status = new Status();
                callLog.Status.StatusId = lstStatus[pickStatus.SelectedIndex].StatusId;
                callLog.Note = txtRemark.Text;
                callLog.IsAllocateCalls = IsAllocateCalls;
                if (isScheduleNextCall)
                {
                    // Joins the date as "yyyy-MM-dd" with the TimeSpan text, e.g. a time of 14:30
                    // adds " 14:30:00".
                    callLog.NextCallingDate = pickDate.Date.Value.ToString("yyyy-MM-dd") + " " + pickTime.Time.ToString();
                }
                else
                {
                    callLog.NextCallingDate = null;
                }
                if (await this.callLog.Save(callLog))
                {
                    btnSubmit.IsEnabled = true;
                    await DisplayAlert(App.AppName, "Log saved successfully.", "Ok");
                    txtRemark.Text = "";
                    await Navigation.PopModalAsync();
                }
                else
                {
                    btnSubmit.IsEnabled = true;
                    await DisplayAlert(App.AppName, "Log not saved successfully.", "Ok");
                }
            }
            else
            {
                await DisplayAlert(App.AppName, "Please select status.", "Ok");
            }
        }catch (Exception ex)
        {
            // Logs the error under this method's name and re-enables the button so the user can
            // retry.
            Core.Helper.ExceptionLog.SaveErrorLog(ex,App.Member, "NewCallLog.btnSubmit_Clicked");
            btnSubmit.IsEnabled = true;
            await DisplayAlert(App.AppName, "Log not saved successfully.", "Ok");
        }
    }

    private void pickTime_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {

    }

    private void pickStatus_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    private void pickDate_DateSelected(object sender, DateChangedEventArgs e)
    {

    }

    private void CheckBox_CheckChanged(object sender, EventArgs e)
    {
        if ((sender as InputKit.Shared.Controls.CheckBox).IsChecked)
        {
            isScheduleNextCall = true;
            slNextCallTime.IsEnabled = true;
        }
        else
        {
            isScheduleNextCall = false;
            slNextCallTime.IsEnabled = false;
        }
    }
}

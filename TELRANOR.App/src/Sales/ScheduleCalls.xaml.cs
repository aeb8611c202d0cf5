/*
 * Shows the signed-in member's scheduled calls for the current day and lets the user dial a
 * contact, search the list, and open modal pages for call history, a new call log or contact
 * editing. lstContact holds the full loaded list, and search results are filtered views of it.
 * Before opening history or a new log, the contact's position is stored under "calllingListIndex";
 * OnAppearing reloads the list and uses that stored position to reselect the contact and scroll
 * back to it.
 */
using TELRANOR.Core.Model;
using System.Diagnostics.CodeAnalysis;

namespace TELRANOR.App.Views.Sales

{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ScheduleCalls : ContentPage
    {
        /// <summary>
        /// Full unfiltered list for the day; stored indexes always refer to positions in this list,
        /// not in a filtered view.
        /// </summary>
        private List<CallingContact> lstContact = new List<CallingContact>();
        public ScheduleCalls()
        {

            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            CallingContact callingContact = new CallingContact();
           // Builds a year-month-day string with month and day zero-padded to two digits.
           string mydate=DateTime.Now.Year.ToString()+"-"+DateTime.Now.Month.ToString("d2")+"-"+ DateTime.Now.Day.ToString("d2");
            // Runs on every appearance, so returning from a modal page refetches the list and
            // drops any active search filter.
            lstContact = await callingContact.GetScheduleCalls(App.Member.SecurityKey,mydate);
            cvContacts.ItemsSource = lstContact;

            if (Preferences.ContainsKey("calllingListIndex"))
            {
                var index = Preferences.Get("calllingListIndex", 0);
                // The stored index may be stale if the reloaded list is shorter, so out-of-range
                // values are ignored.
                if (index >= 0 && index < lstContact.Count)
                {
                    cvContacts.SelectedItem = lstContact[index];
                    cvContacts.ScrollTo(index);
                }
            }
        }

        private async void ibCall_Clicked(object sender, EventArgs e)
        {
            CallingContact contact = (sender as ImageButton).CommandParameter as CallingContact;
            // Only a number of exactly ten characters is dialed; anything else shows the alert.
            if (contact.MobileNo != "" && contact.MobileNo.Length == 10)
            {
                PhoneDialer.Open(contact.MobileNo);
            }
            else {
                await DisplayAlert(App.AppName,"Mobile No not available.","Ok");
            }

        }

        private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Non-empty text does not filter while typing; filtering happens only when search is
            // pressed.
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                cvContacts.ItemsSource = lstContact;
            }
        }

        private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            // The typed text and each field are lowercased; matching is a substring test across
            // name, both numbers, status and last remark.
            cvContacts.ItemsSource = lstContact.Where(list => list.CustomerName.ToLower().Contains(sbSearch.Text.ToLower()) ||
               list.MobileNo.ToLower().Contains(sbSearch.Text.ToLower()) ||
               list.AlternateNo.ToLower().Contains(sbSearch.Text.ToLower()) ||
               list.Status.StatusName.ToLower().Contains(sbSearch.Text.ToLower()) ||
               list.LastRemark.ToLower().Contains(sbSearch.Text.ToLower()));
        }

        private async void btnViewLog_Clicked(object sender, EventArgs e)
        {
            var btn = (sender as Button);
            var contact = (btn.CommandParameter as CallingContact);

            // Searches the full list, so the stored index stays valid even when the tapped item
            // came from a filtered view.
            var indx = lstContact.FindIndex(s => s.AllocationId == contact.AllocationId);
            Preferences.Set("calllingListIndex", indx);

            await Navigation.PushModalAsync(new CallingHistory(contact.AllocationId));
        }

        private async void btnSaveLog_Clicked(object sender, EventArgs e)
        {
            var btn = (sender as Button);
            var contact = (btn.CommandParameter as CallingContact);

            var indx = lstContact.FindIndex(s => s.AllocationId == contact.AllocationId);
            Preferences.Set("calllingListIndex", indx);

            await Navigation.PushModalAsync(new NewCallLog(contact, false));
        }

        private async void btnEditContact_Clicked(object sender, EventArgs e)
        {
            var btn = (sender as Button);
            var contact = (btn.CommandParameter as CallingContact);
                                                               
            // No index is saved here, so on return the previously stored position, if any, is
            // reselected.
            await Navigation.PushModalAsync(new NewReferral(contact));

        }
    }
}

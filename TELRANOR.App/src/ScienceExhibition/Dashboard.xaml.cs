/*
 * Fills the science exhibition dashboard list each time the page appears, using entries fetched
 * with the signed-in member's security key. Selecting an entry opens the school list for Schools
 * or shows an alert for the three other named keys.
 */
using TELRANOR.App.Views.AdViews;
using TELRANOR.Core.Model;
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace TELRANOR.App.Views.ScienceExhibition
{
    public partial class Dashboard : ContentPage
    {
        public Dashboard()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The fetch sits here rather than in the constructor, so it reruns whenever the page
            // reappears, such as after returning from the school list.
            List<Core.Model.Dashboard> dashboards = await new TELRANOR.Core.Model.Dashboard().GetSEDashboard(App.Member.SecurityKey);
            lvDashboard.ItemsSource = dashboards;
        }

        private async void lvDashboard_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Only the Schools entry navigates; any other key, including unlisted ones, does
            // nothing. A null selection, which happens when the selection is cleared, is ignored.
            if (!(e.SelectedItem is Core.Model.Dashboard selected))
                return;
            switch (selected.IdentityKey)
            {
                case "Schools":
                    await Navigation.PushAsync(new SchoolList());
                    break;

                case "Projects":
                case "Evaluators":
                case "AdminTeam":
                    // These keys have no page beneath them, so the user gets a message instead of
                    // a silent tap.
                    await DisplayAlert(App.AppName, "No second level.", "Ok");
                    break;
            }
        }
    }
}

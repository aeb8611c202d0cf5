/*
 * Fills three pickers from Core each time the page appears, then on submit checks the required
 * fields and hands the typed entries and the ids of the picked items to
 * IndividualRegistration.Save, reporting its true or false result in an alert. Any exception in
 * either step is written to the error log under the method's name instead of reaching the user.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.Competition;

namespace TELRANOR.App.Views;

/// <summary>
/// Registration of one participant (not a school) for the science exhibition, for Home's server
/// menu items GMRT_REGISTRATION_INDIVIDUAL: Core's Competition.IndividualRegistration.Save, with
/// the standards, groups and subjects that Core gives for it (GetGMStandard, GetAllProjectGroup,
/// GetGMSubject). The category the menu item names is the page's title.
/// </summary>
public partial class GMRTIndividualRegistration : ContentPage
{
    public GMRTIndividualRegistration(string category)
    {
        InitializeComponent();
        // A null or empty category leaves the title that the XAML gives the page.
        if (!string.IsNullOrEmpty(category))
            Title = category;
    }

    /// <summary>
    /// Runs on every appearance, so the three lists are fetched again each time the page comes back
    /// into view.
    /// </summary>
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // The lists load one after another: if a call throws, the pickers after it keep their
            // old items and the error is only logged.
            pickStandard.ItemsSource = new SchoolClass().GetGMStandard();
            pickGroup.ItemsSource = await new ParticipantGroup().GetAllProjectGroup(App.Member?.SecurityKey);
            pickSubject.ItemsSource = await new CompetitionSubject().GetGMSubject(App.Member?.SecurityKey);
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "GMRTIndividualRegistration.OnAppearing");
        }
    }

    private async void btnSubmit_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Middle name, guide name, guide mobile no. and project description are optional and
            // are passed as typed, possibly null.
            if (string.IsNullOrWhiteSpace(txtFirstName.Text) || string.IsNullOrWhiteSpace(txtLastName.Text) || pickStandard.SelectedItem == null
                || string.IsNullOrWhiteSpace(txtMobileNo.Text) || string.IsNullOrWhiteSpace(txtSchoolName.Text) || string.IsNullOrWhiteSpace(txtLocation.Text)
                || pickGroup.SelectedItem == null || pickSubject.SelectedItem == null || string.IsNullOrWhiteSpace(txtProjectTitle.Text))
            {
                await DisplayAlert(App.AppName, "Please fill all red color information.", "Ok");
                return;
            }
            btnSubmit.IsEnabled = false;
            // The casts hold because each picker's items are of the type that OnAppearing loaded
            // into it.
            bool saved = await new IndividualRegistration().Save(App.Member?.SecurityKey, txtFirstName.Text, txtMiddleName.Text, txtLastName.Text,
                ((SchoolClass)pickStandard.SelectedItem).ClassId, txtMobileNo.Text, txtSchoolName.Text, txtLocation.Text, txtGuideName.Text, txtGuideMobileNo.Text,
                ((ParticipantGroup)pickGroup.SelectedItem).GroupId, ((CompetitionSubject)pickSubject.SelectedItem).SubjectId, txtProjectTitle.Text, txtProjectDescription.Text);
            btnSubmit.IsEnabled = true;
            if (saved)
                await DisplayAlert(App.AppName, "Registration saved successfully.", "Ok");
            else
                await DisplayAlert(App.AppName, "Registration not saved. Please try again.", "Ok");
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "GMRTIndividualRegistration.btnSubmit_Clicked");
        }
    }
}

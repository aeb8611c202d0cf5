/*
 * A page that shows a given school's details and shares its referral code through Utilities.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.SchoolViews;

public partial class SchoolInfo : ContentPage
{
    Utilities utilities = new Utilities();
    School selectedSchool = new School();
	public SchoolInfo(School selectedSchool)
	{
		InitializeComponent();
        this.selectedSchool = selectedSchool;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Both bindings are set again each time the page appears, from the school given to the
        // constructor.
        tvSchoolInfo.BindingContext = selectedSchool;
        btnShareRefCode.BindingContext = selectedSchool;
    }
    private async void btnShareRefCode_Clicked(object sender, EventArgs e)
    {
        await utilities.ShareSchoolReferralCode(selectedSchool);
    }
}

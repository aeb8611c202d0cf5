/*
 * Shows one school's dashboard: on each appearance it fills in the school name and today's date,
 * then fetches scholar facts using the member's security key and binds them to the facts panel,
 * logging any failure.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
namespace TELRANOR.App.Views.SchoolViews;

public partial class Dashboard : ContentPage
{
    SchoolDashboard schoolDashboard = new SchoolDashboard();
    School school = new School();
    public Dashboard(School school)
	{
		InitializeComponent();
        this.school = school;
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            lblSchoolName.Text = school.SchoolName;
            lblReportDate.Text = "Date: " + DateTime.Now.ToString("dd-MMM-yy");
            List<SchoolDashboard> _lstSchoolDashboard = await schoolDashboard.GetSchoolScholarFacts(App.Member.SecurityKey, school.SchoolId);
            // Only the first entry is bound; an empty list throws here, and the catch below logs
            // it.
            slFacts.BindingContext = _lstSchoolDashboard[0];
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex,App.Member, "Dashboard.OnAppearing");
        }
    }
}

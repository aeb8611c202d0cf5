/*
 * Fills a student's report card page: each time the page appears it fetches dashboard data for the
 * student passed to the constructor, shows the first returned record in labels, then requests
 * subject scores. The button handlers push report pages for the same student, and coming back to
 * this page repeats the fetch.
 */
using TELRANOR.Core.Model.Galravo;
using TELRANOR.Core.Helper;
using TELRANOR.App.Views.Galravo;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.Galravo;

/// <summary>
/// Report card page for Galravo module
/// Shows student subscription details, scores, and performance reports
/// </summary>
public partial class ReportCard : ContentPage
{
    /// <summary>
    /// The constructor replaces this default instance with its argument.
    /// </summary>
    Student selectedStudent = new Student();
    public ReportCard(Student selectedStudent,bool isTeacherLogin)
    {
        InitializeComponent();
        this.selectedStudent = selectedStudent;       
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
		{
            // Runs on every appearance, including back navigation, so the labels are refreshed
            // each time. An empty list makes the index below throw, and the catch logs it.
            List<ReportCardDashboard> DasboardResult = await new ReportCardDashboard().GetReportCard(App.Member.SecurityKey, selectedStudent.StudentId);
            lblStudentNameValue.Text = selectedStudent.FullName;
            lblSubscribedServiceValue.Text = DasboardResult[0].StandandName +" ("+ DasboardResult[0].Medium +")";

            // An empty OrderDate falls back to GalravoDate; a null OrderDate is not empty, so it
            // reaches the else branch and ToString() on null throws.
            if (DasboardResult[0].OrderDate=="")
            {
                lblSubscriptionDateValue.Text = DasboardResult[0].GalravoDate.ToString();
            }
            else
            {
                lblSubscriptionDateValue.Text = DasboardResult[0].OrderDate.ToString();
            }
           

            // An OrderId of 0 picks a label by membership type; any other value shows "Subscribed
            // version".
            if(DasboardResult[0].OrderId== 0)
            {
                // Reads the app-wide member's selected student, not the field; MembershipType 5 or
                // 6 shows "School Subscription", any other value "Free Version".
                if (App.Member.SelectedStudent.School.MembershipType == 5 || App.Member.SelectedStudent.School.MembershipType == 6)
                    lblSubscriptionTypeValue.Text = "School Subscription";
                else
                    lblSubscriptionTypeValue.Text = "Free Version";
            }
            else
            {
                lblSubscriptionTypeValue.Text = "Subscribed version";
            }
               
            lblTotalLevelValue.Text = DasboardResult[0].Levels.ToString();
            // Zero correct answers shows "0%" whatever Score holds; otherwise Score is shown with
            // two decimals and no percent sign, e.g. 87.5 becomes "87.50".
            if (DasboardResult[0].CorrectAns==0)
                lblGalravoScoreValue.Text = "0%";
            else
                lblGalravoScoreValue.Text = DasboardResult[0].Score.ToString("F2");
            
            lblRevisionTestsValue.Text = DasboardResult[0].TotalRevisionTests.ToString();
            lblRelationshipManagerValue.Text = DasboardResult[0].RelationshipManager;


            Subject subject= new Subject();

           List<Subject> SubjectlistResultComplete = await subject.GetSubjectScore(App.Member.SecurityKey, selectedStudent.StudentId);

        }
        catch (Exception ex)
        {
            // The exception is logged and not rethrown, so labels set before the failure keep
            // their values.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ReportCard.OnAppearing");
        }
    }

    /// <summary>
    /// Navigate to weakness report
    /// </summary>
    private async void btnWeakness_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new WeaknessReport(selectedStudent));
    }

    /// <summary>
    /// Navigate to strength report
    /// </summary>
    private async void btnStrength_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new StrengthReport(selectedStudent));
    }

    /// <summary>
    /// Navigate to subject score page
    /// </summary>
    private async void btnsubjectScore_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new SubjectScore(selectedStudent));
    }
}

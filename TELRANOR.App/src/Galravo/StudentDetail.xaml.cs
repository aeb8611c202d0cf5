/*
 * Shows a teacher a menu for one student and opens the chosen page for that student. The
 * constructor stores the student and section, OnAppearing fills the collection view with menu
 * items, and a selection pushes the matching page.
 */
using TELRANOR.Core.Model;
using TELRANOR.Core;

namespace TELRANOR.App.Views.Galravo;

//Student View for Teacher
public partial class StudentDetail : ContentPage
{
    /// <summary>
    /// The constructor replaces this default object before any handler can run.
    /// </summary>
    TELRANOR.Core.Model.Student selectedStudent = new TELRANOR.Core.Model.Student();
    TELRANOR.Core.Model.SchoolDivision selectedSection = new TELRANOR.Core.Model.SchoolDivision();
    
    public StudentDetail(TELRANOR.Core.Model.Student selectedStudent, TELRANOR.Core.Model.SchoolDivision selectedSection)
    {
        InitializeComponent();
        this.selectedSection = selectedSection;
        this.selectedStudent = selectedStudent;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        List<SchoolMenu> menuItemsList = new List<SchoolMenu>();

        // The list is rebuilt each time the page appears, including on return from a pushed page.
        menuItemsList = new SchoolMenu().GetStudentMenuForTeacher();
        cvStuentMenuForTeacher.ItemsSource = menuItemsList;
    }

    private async void cvStuentMenuForTeacher_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // An empty selection yields a null MenuId, and any id outside the three cases does
        // nothing.
        switch ((e.CurrentSelection.FirstOrDefault() as SchoolMenu)?.MenuId)
        {
            
            case "Dashboard":
                await Navigation.PushAsync(new TELRANOR.App.Views.StudentViews.StudentDashboard(this.selectedStudent,this.selectedSection));
                break;
            case "ReportCard":
                // Unlike the other two pages, this one gets no section, only the student and a
                // true flag.
                await Navigation.PushAsync(new ReportCard(this.selectedStudent,true));
                break;
            case "Profile":
                await Navigation.PushAsync(new TELRANOR.App.Views.SchoolViews.StudentProfile(this.selectedStudent,this.selectedSection));
                break;
          
        }
    }
}

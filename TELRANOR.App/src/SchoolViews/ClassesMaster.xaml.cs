/*
 * Shows a school's class sections in a list, with search and navigation to a page that opens one
 * section or creates a new one. Each time the page appears, it reloads the sections for the school
 * given to the constructor and stores them in a field. The search handlers filter that stored list
 * without fetching again.
 */
using TELRANOR.App.Helper;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.SchoolViews;

public partial class ClassesMaster : ContentPage
{
    SchoolDivision classSection = new();
    List<SchoolDivision> lstClassSection = new();
    School selectedSchool = new();
    public ClassesMaster(School selectedSchool)
    {
        InitializeComponent();
        this.selectedSchool = selectedSchool;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // The list is fetched again every time the page appears, including on return from a
            // pushed page.
            lstClassSection = await classSection.GetClassSectionBySchoolId(App.Member.SecurityKey, selectedSchool.SchoolId, App.Member.SelectedStudent.Language.LanguageId);
            cvClass.ItemsSource = lstClassSection;
        }
        catch (Exception ex)
        {
            // A failed load is logged, and the list stays as it was last set.
            ExceptionLog.SaveErrorLog(ex, App.Member, "ClassesMaster.OnAppearing");
        }
    }

    private async void cvClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // An empty selection gives null, which opens the same page as the new-class button.
        var selectedClassSection = e.CurrentSelection.FirstOrDefault() as SchoolDivision;
        await Navigation.PushAsync(new NewClassSection(selectedClassSection,selectedSchool));
    }

    private async void btnNewClass_Clicked(object sender, EventArgs e)
    {
        // A null section tells the pushed page to create a new section for this school.
        await Navigation.PushAsync(new NewClassSection(null, selectedSchool));
    }

    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(e.NewTextValue))
        {
            // If the search text is cleared, show the original list
            cvClass.ItemsSource = lstClassSection;
        }
    }

    /// <summary>
    /// Numeric fields are matched against the raw search text, so a capacity of 40 matches "4".
    /// </summary>
    private void sbSearch_SearchButtonPressed(object sender, EventArgs e)
    {
        // Matches by substring against the lowercased text; the field values are lowercased here
        // too before comparing. If any of DivisionName, SchoolClass, ClassTeacher or FullName is
        // null, this throws.
        cvClass.ItemsSource = lstClassSection.Where(list =>
                list.DivisionName.ToLower().Contains(sbSearch.Text.ToLower()) ||
                list.SchoolClass.ClassName.ToLower().Contains(sbSearch.Text.ToLower()) ||
                list.ClassTeacher.FullName.ToLower().Contains(sbSearch.Text.ToLower()) ||
                list.StudentCapacity.ToString().Contains(sbSearch.Text) ||
                list.TotalEnrollment.ToString().Contains(sbSearch.Text) ||
                list.AppDownload.ToString().Contains(sbSearch.Text)
        );
    }
}

/*
 * Shows a menu of activities for one class division and opens the page that matches the chosen
 * item. The constructor keeps the division and builds the title from it. OnAppearing binds the
 * menu, and the selection handler switches on the item's MenuId to push a page that gets that same
 * division.
 */
using TELRANOR.Core.Model;
namespace TELRANOR.App.Views.SchoolViews;

public partial class ClassDetail : ContentPage
{
    int intDisplayTabIndex = -1;
    SchoolDivision selectedSection = new SchoolDivision();
    public ClassDetail(int tabIndex, SchoolDivision selectedSection)
    {
        InitializeComponent();
        this.selectedSection = selectedSection;
        // Reads both names from the division, so selectedSection and its SchoolClass must not be
        // null; ClassName "7" with DivisionName "B" gives "7 (B)".
        Title = selectedSection.SchoolClass.ClassName + " (" + selectedSection.DivisionName + ")";
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        base.OnAppearing();
        List<SchoolMenu> schoolMenu = new List<SchoolMenu>();
        // The menu list is rebuilt and rebound every time the page appears, including on return
        // from a pushed page.
        schoolMenu = new SchoolMenu().ClassActivityMenu();
        cvClassActivityMenu.ItemsSource = schoolMenu;
    }

    private async void cvClassActivityMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // When nothing is selected or the item is not a SchoolMenu, the id is null, so no case
        // matches and nothing opens; unknown ids are likewise ignored.
        switch (((e.CurrentSelection.FirstOrDefault() as SchoolMenu)?.MenuId))
        {
            case "StudentList":
                await Navigation.PushAsync(new ClasswiseStudents(selectedSection));
                break;
            case "GalravoRank":
                await Navigation.PushAsync(new TELRANOR.App.Views.Galravo.ClassGalravoRank(selectedSection));
                break;
            case "SubjectRank":
                await Navigation.PushAsync(new TELRANOR.App.Views.Galravo.ClassSubjectGalravoRank(selectedSection));
                break;
            case "ChapterRank":
                await Navigation.PushAsync(new TELRANOR.App.Views.Galravo.ClassChapterGalravoRank(selectedSection));
                break;
            case "MarkChapter":
                // Unlike the other cases, this one opens modally and passes null instead of the
                // division.
                await Navigation.PushModalAsync(new Views.Galravo.MarkLearnedChaptersTeacher(null));
                break;
        }

    }
}

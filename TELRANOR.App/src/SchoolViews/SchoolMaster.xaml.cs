/*
 * Lists the school-administration menu and opens the page matching the chosen entry, handing it
 * one school, which falls back to the member's selected student's school when null.
 */
using TELRANOR.Core.Model;

namespace TELRANOR.App.Views.SchoolViews;

public partial class SchoolMaster : ContentPage
{
	public SchoolMaster(School selectedSchool)
	{
		InitializeComponent();
        // Field initializers run before this body, so a null argument replaces the default School
        // and triggers the fallback below.
        this.selectedSchool = selectedSchool;
    }
	School selectedSchool = new School();
    protected override void OnAppearing()
    {
        base.OnAppearing();

        List<SchoolMenu> menus = new List<SchoolMenu>();
            menus = new SchoolMenu().GetSchoolMasterMenu();

        // Reloaded on every appearance, including returns from pushed pages.
        cvSchoolMenu.ItemsSource = menus;

    }
    private async void cvSchoolMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selectedMenu = e.CurrentSelection.FirstOrDefault() as SchoolMenu;
        var menuId = selectedMenu?.MenuId;
        if (selectedSchool == null)
        {
            selectedSchool = App.Member.SelectedStudent.School;
        }
        // Ids must equal the page type names used with nameof; a cleared selection gives a null id
        // and falls to default.
        switch (menuId)
        {
            case "ClassMaster":
                await Navigation.PushAsync(new ClassesMaster(selectedSchool));
                break;
            case nameof(StaffMaster):
                await Navigation.PushAsync(new StaffMaster(selectedSchool));
                break;
            case nameof(SchoolInfo):
                await Navigation.PushAsync(new SchoolInfo(selectedSchool));
                break;
            case nameof(ClassesAllList):
                await Navigation.PushAsync(new ClassesAllList(selectedSchool));
                break;
            case nameof(Dashboard):
                await Navigation.PushAsync(new Dashboard(selectedSchool));
                break;
            default:
                break;
        }
    }
}

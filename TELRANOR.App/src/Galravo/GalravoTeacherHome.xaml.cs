using TELRANOR.App.Views.SchoolViews;
using TELRANOR.App.Views.TaskViews;
using TELRANOR.App.Views.VidnyanGanga;

namespace TELRANOR.App.Views.Galravo;

/// <summary>
/// Each panel of this page repeats a page of the app (SchoolMaster, StaffMaster,
/// MarkLearnedChaptersTeacher, ClassesMaster, ClassesAllList, DefineTeacherStandard,
/// DefineTeachingSubject, ProjectListing). A control opens what that page opens for it; where the
/// control's work needs the lists that page loads, it opens that page.
/// </summary>
public partial class GalravoTeacherHome : ContentPage
{
    School school => App.Member.SelectedStudent.School;

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // The menus SchoolMaster shows; NavigateToPageOnTap opens their pages.
        cvGalravoMenu.ItemsSource = new SchoolMenu().GetSchoolMasterMenu();
        cvSchoolMasterMenu.ItemsSource = new SchoolMenu().GetSchoolMasterMenu();
        // The projects ProjectListing lists, so the evaluation panel has something to pick.
        cvSEVideos.ItemsSource = await new Core.Model.ScienceExhibition.ScienceProject().GetVGProjectsByGroupId();
    }

    private void cvSchoolMenu_SelectionChanged(object sender, SelectionChangedEventArgs e) => NavigateToPageOnTap(sender, e);
    private void cvSchoolMasterMenu_SelectionChanged(object sender, SelectionChangedEventArgs e) => NavigateToPageOnTap(sender, e);

    // Staff panel (StaffMaster): typing alone never filters there; the search needs its staff list.
    private void sbSearch_TextChanged(object sender, TextChangedEventArgs e) { }
    private async void sbSearch_SearchButtonPressed(object sender, EventArgs e) => await Navigation.PushAsync(new StaffMaster(school));
    private async void cvStaff_SelectionChanged(object sender, SelectionChangedEventArgs e) => await Navigation.PushAsync(new NewStaff(e.CurrentSelection.FirstOrDefault() as SchoolStaff, school));

    // Mark learned chapter panel (MarkLearnedChaptersTeacher, opened as Home opens it).
    private async void pickerStandard_SelectedIndexChanged(object sender, EventArgs e) => await Navigation.PushAsync(new MarkLearnedChaptersTeacher(null));
    private async void pickerDivision_SelectedIndexChanged(object sender, EventArgs e) => await Navigation.PushAsync(new MarkLearnedChaptersTeacher(null));
    private async void pickSubject_SelectedIndexChanged(object sender, EventArgs e) => await Navigation.PushAsync(new MarkLearnedChaptersTeacher(null));
    private async void btnLearnedChapers_Clicked(object sender, EventArgs e) => await Navigation.PushAsync(new MarkLearnedChaptersTeacher(null));

    // Class master panel (ClassesMaster).
    private async void btnNewClass_Clicked(object sender, EventArgs e) => await Navigation.PushAsync(new NewClassSection(null, school));
    private async void cvClass_SelectionChanged(object sender, SelectionChangedEventArgs e) => await Navigation.PushAsync(new NewClassSection(e.CurrentSelection.FirstOrDefault() as SchoolDivision, school));

    // Class list panel (ClassesAllList).
    private async void cvClassList_SelectionChanged(object sender, SelectionChangedEventArgs e) => await Navigation.PushAsync(new ClassDetail(0, e.CurrentSelection.FirstOrDefault() as SchoolDivision));
    private async void btnBack_Clicked(object sender, EventArgs e) => await Navigation.PushAsync(new ClassesAllList(school));
    private async void btnNext_Clicked(object sender, EventArgs e) => await Navigation.PushAsync(new ClassesAllList(school));

    // Teacher standard panel (DefineTeacherStandard, opened as Home opens it).
    private async void pickerBoard_SelectedIndexChanged(object sender, EventArgs e) => await Navigation.PushModalAsync(new DefineTeacherStandard(null));
    private async void btnTeacherStandardSubmit_Clicked(object sender, EventArgs e) => await Navigation.PushModalAsync(new DefineTeacherStandard(null));

    // Teaching subject panel (DefineTeachingSubject, opened as Home opens it).
    private async void pickerTeacherSubjectStandard_SelectedIndexChanged(object sender, EventArgs e) => await Navigation.PushModalAsync(new DefineTeachingSubject(null));
    private async void pickerTeacherSubjectDivision_SelectedIndexChanged(object sender, EventArgs e) => await Navigation.PushModalAsync(new DefineTeachingSubject(null));
    private async void btnAddDivision_Clicked(object sender, EventArgs e) => await Navigation.PushModalAsync(new DefineTeachingSubject(null));
    private async void btnSubmit_Clicked(object sender, EventArgs e) => await Navigation.PushModalAsync(new DefineTeachingSubject(null));
    private async void btnComplete_Clicked(object sender, EventArgs e) => await Navigation.PushModalAsync(new DefineTeachingSubject(null));

    // Project evaluation panel (ProjectListing): a pick opens ProjectListing, where each project is rated and shared.
    private async void cvSEVideos_SelectionChanged(object sender, SelectionChangedEventArgs e) => await Navigation.PushAsync(new ProjectListing());
}

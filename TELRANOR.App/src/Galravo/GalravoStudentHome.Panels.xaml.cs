using Microsoft.Maui.Platform;

namespace TELRANOR.App.Views.Galravo
{
    public partial class GalravoStudentHome : ContentPage
    {
        /// <summary>
        /// The menu id picked last (Core's SchoolMenu.GetGalravoMenu(int) ids).
        /// </summary>
        string selectedMenu;

        // Each shows its panel (the menu handler has hidden them all) and tells the view model
        // which list the pagers move.
        void ShowHome() => slSubjectList.IsVisible = true;
        void ShowAssessment() { slAssessmentList.IsVisible = true; _vm.SelectedMenu = selectedMenu; _vm.FilterAssessment(0); }
        void ShowRelearnActivity() { slRelearn.IsVisible = true; _vm.SelectedMenu = selectedMenu; _vm.RelearnActivityFilter(true); }
        void ShowRevisionTest() { slRevision.IsVisible = true; _vm.SelectedMenu = selectedMenu; _vm.ShowPage(); }
        void ShowProgressReport() => slProgress.IsVisible = true;
        void ShowSchoolRank() { slSchoolRank.IsVisible = true; _vm.SelectedMenu = selectedMenu; _vm.ShowPage(); }
    }
}

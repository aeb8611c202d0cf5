/*
 * Shows projects awaiting evaluation and opens one for rating. On every appearance it sets
 * CacheSetting.ExpireEvaluationProjects, fetches the projects with the current member's security
 * key and binds them to the collection view. Both the row's rate button and selecting a row push a
 * ProjectForEvaluation page for that project. Every handler is async void, so each one catches its
 * exceptions and logs them with the member and handler name.
 */
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model;
using TELRANOR.Core.Model.ScienceExhibition;
using YoutubeExplode;
using Microsoft.Maui.Graphics;

namespace TELRANOR.App.Views.ScienceExhibition;

public partial class Evaluation : ContentPage
{
    TELRANOR.App.Helper.Utilities utilities = new TELRANOR.App.Helper.Utilities();

    SchoolReg selectedSchool = new SchoolReg();

    List<ScienceProject> lstProject = new List<ScienceProject>();
    ScienceProject scienceProject = new ScienceProject();
    public Evaluation()
    {
        InitializeComponent();
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            CacheSetting.ExpireEvaluationProjects = true;
            // The list is replaced on each appearance, so returning from a rating page reloads it.
            lstProject = await scienceProject.GetVGProjectsForEvaluation(App.Member.SecurityKey);
            cvSEVideos.ItemsSource = lstProject;
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Evaluation.OnAppearing");
        }
    }

    private async void btnRateProject_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The button's CommandParameter carries the row's bound project; a non-Button sender
            // fails here and is logged.
            ScienceProject obj = (sender as Button).CommandParameter as ScienceProject;
            await Navigation.PushAsync(new ProjectForEvaluation(obj));
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Evaluation.btnRateProject_Clicked");
        }
    }

    private async void cvSEVideos_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // Clearing the selection also raises this event, and FirstOrDefault then gives null.
            ScienceProject obj = e.CurrentSelection.FirstOrDefault() as ScienceProject;
            await Navigation.PushAsync(new ProjectForEvaluation(obj));
        }
        catch (Exception ex)
        {
            ExceptionLog.SaveErrorLog(ex, App.Member, "Evaluation.cvSEVideos_SelectionChanged");
        }
    }
}

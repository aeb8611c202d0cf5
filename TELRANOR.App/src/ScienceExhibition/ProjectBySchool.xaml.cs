/*
 * Shows the science projects of one school. The constructor keeps the chosen school and puts its
 * name and town in the header label. Each time the page appears, it loads that school's projects,
 * sets each cover image to a media path and binds the list to the collection view. The rate and
 * share buttons read their project from the button's CommandParameter.
 */
using TELRANOR.Core.Model.ScienceExhibition;

namespace TELRANOR.App.Views.ScienceExhibition;

public partial class ProjectBySchool : ContentPage
{
    Helper.Utilities utilities = new Helper.Utilities();
    SchoolReg selectedSchool = new SchoolReg();

    List<ScienceProject> lstProject = new List<ScienceProject>();

    ScienceProject scienceProject = new ScienceProject();

    public ProjectBySchool(SchoolReg selectedSchool)
    {
        InitializeComponent();

        this.selectedSchool = selectedSchool;
        lblSchoolName.Text = selectedSchool.SchoolName + " (" + selectedSchool.SchoolTown + ")";
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // This runs again on every appearance, so the list is fetched again after returning from a
        // pushed page.
        this.lstProject = await scienceProject.GetProjectsBySchoolId(selectedSchool.SchoolId);

        foreach (ScienceProject tp in lstProject)
        {
            // Any value other than the empty string, null included, becomes a path built from the
            // project number: ProjectNo 42 gives the media base plus "42c.jpg". An empty value
            // falls back to the shared default image.
            if (tp.CoverImage != "")
            {
                tp.CoverImage = Core.Model.Setting.scienceExhibitionMedia + tp.ProjectNo.ToString() + "c.jpg";
            }
            else
            {
                tp.CoverImage = Core.Model.Setting.scienceExhibitionMedia + "coverimage.jpg";
            }
        }

        this.cvSEVideos.ItemsSource = this.lstProject;
    }

    private async void btnRateProject_Clicked(object sender, EventArgs e)
    {
        ScienceProject project = (sender as Button).CommandParameter as ScienceProject;

        await this.Navigation.PushAsync(new ProjectInfoForReview(project, ""));
    }

    private async void ibShareProject_Clicked(object sender, EventArgs e)
    {
        ScienceProject info = (sender as Button).CommandParameter as ScienceProject;
        await this.utilities.ShareScienceExhibitionProject(info);
    }
}

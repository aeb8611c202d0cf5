/*
 * Shows one student's science projects and lets the user open, add or share them. Each time the
 * page appears it marks the evaluation projects cache as expired, fetches the student's projects,
 * turns each cover image name into a path under the media setting, and binds the list to the
 * collection view. Choosing a project pushes its ProjectInfo page. The new-project button opens
 * ProjectInfo modally with no project, and the share button shares a stored message template.
 */
using TELRANOR.Core.Model;
namespace TELRANOR.App.Views.ScienceExhibition;

public partial class SchoolProject : ContentPage
{
    long studentId;
    Helper.Utilities utilities = new Helper.Utilities();

    List<TELRANOR.Core.Model.ScienceExhibition.ScienceProject> lstProject = new List<TELRANOR.Core.Model.ScienceExhibition.ScienceProject>();
    TELRANOR.Core.Model.ScienceExhibition.ScienceProject scienceProject = new TELRANOR.Core.Model.ScienceExhibition.ScienceProject();
    public SchoolProject(long studentId)
	{
		this.InitializeComponent();
        this.studentId = studentId;

    }
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        CacheSetting.ExpireEvaluationProjects = true;
        btnNewProject.IsVisible = true;
        lstProject = await scienceProject.GetProjectByStudentId(studentId);
        foreach (TELRANOR.Core.Model.ScienceExhibition.ScienceProject project in lstProject)
        {
            // An empty cover name falls back to coverimage.jpg. Any other name is appended to the
            // media prefix as given.
            if (project.CoverImage != "")
            {
                project.CoverImage = TELRANOR.Core.Model.Setting.scienceExhibitionMedia + project.CoverImage;
            }
            else
            {
                project.CoverImage = TELRANOR.Core.Model.Setting.scienceExhibitionMedia + "coverimage.jpg";
            }

        }
        cvSEVideos.ItemsSource = lstProject;


    }
    private async void cvSEVideos_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // When the selection is cleared, CurrentSelection is empty and item is null, and nothing
        // is opened.
        var item = e.CurrentSelection.FirstOrDefault() as TELRANOR.Core.Model.ScienceExhibition.ScienceProject;
        if (item == null)
            return;
        // Clearing the selection lets the same project be chosen again. The change it raises
        // carries an empty selection, which the null check above ignores.
        cvSEVideos.SelectedItem = null;
        await Navigation.PushAsync(new ProjectInfo(item));

    }

    private async void btnNewProject_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushModalAsync(new ProjectInfo(null));
    }
    private async void btnShareMsg_Clicked(object sender, EventArgs e)
    {
        var template = await new MsgTemplate().GetMsgByKey(App.Member.SecurityKey, "GMStudentMSg");
        // Only the first returned template supplies the link, title and message to share.
        await Helper.Utilities.ShareUri(template[0].URI, template[0].Title, template[0].Message);
    }
}

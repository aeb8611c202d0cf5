using TELRANOR.Core.Model.ScienceExhibition;

namespace TELRANOR.App.Views.VidnyanGanga;

/// <summary>
/// The ScienceExhibition review page for a VidnyanGanga project: video and ratings use the
/// VidnyanGanga routes.
/// </summary>
public class ProjectInfoForReview : TELRANOR.App.Views.ScienceExhibition.ProjectInfoForReview
{
    public ProjectInfoForReview(ScienceProject selectedProject, string source) : base(selectedProject, source)
    {
        isVG = true;
    }
}

/*
 * Shows a science project as a tabbed page. The constructor only loads the XAML layout, and two
 * methods switch the visible tab to the second or third child page.
 */
namespace TELRANOR.App.Views.ScienceExhibition;

using Microsoft.Maui.Graphics;
using TELRANOR.Core.Model.ScienceExhibition;

/// <summary>
/// This Code Behind file is related with view (XAML page)
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProjectDetail : TabbedPage
{
    public ProjectDetail(ScienceProject selectedProject, long schoolId, List<ScienceProject> lstProjects)
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    public void GotoStudent()
    {
        // Children is zero-based, so index 1 is the second tab and index 2 is the third.
        this.CurrentPage = Children[1];
    }

    public void GotoUpload()
    {
        this.CurrentPage = Children[2];
    }
}

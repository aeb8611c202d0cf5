/*
 * Tabbed page for one school: it keeps the school id given at construction and rebuilds its
 * project and registration tabs each time it appears.
 */
using TELRANOR.Core.Model.ScienceExhibition;
using TELRANOR.Core.Model;
using TELRANOR.Core.Services;
using TELRANOR.Core.Helper;

namespace TELRANOR.App.Views.ScienceExhibition;

public partial class MyProject : TabbedPage
{
    private long schoolId;

    public MyProject(long schoolId)
	{
		InitializeComponent();

        this.schoolId = schoolId;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        Children.Clear(); // Clear any existing children
        // Both tabs get the stored id, so every rebuild targets the same school.
        Children.Add(new SchoolProject(schoolId));
        Children.Add(new SchoolRegistration(schoolId, "", null));
    }
}

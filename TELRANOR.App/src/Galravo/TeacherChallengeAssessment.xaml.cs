

/*
 * Code-behind for a XAML page whose constructor only loads its markup-defined interface.
 */
namespace TELRANOR.App.Views.Galravo;

public partial class TeacherChallengeAssessment : ContentPage
{
	public TeacherChallengeAssessment()
	{
		InitializeComponent();
	}
}

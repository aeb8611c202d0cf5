/*
 * Code-behind for a XAML page that only loads its markup-defined content.
 */
namespace TELRANOR.App.Views.Galravo;

public partial class ChallengeParticpatedStudentList : ContentPage
{
	public ChallengeParticpatedStudentList()
	{
		// Builds the controls declared in the paired XAML file.
		InitializeComponent();
	}
}

/*
 * Content page whose constructor builds its controls from the paired XAML markup.
 */
namespace TELRANOR.App.Views.Galravo;
public partial class TeacherChallengeAnswerSheet : ContentPage
{
	public TeacherChallengeAnswerSheet()
    {
		InitializeComponent();
	}
}

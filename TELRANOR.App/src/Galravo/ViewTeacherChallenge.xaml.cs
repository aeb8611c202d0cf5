/*
 * MAUI page code-behind; its XAML markup is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;
using TELRANOR.App.Views.AdViews;
using TELRANOR.App.Views.Galravo;

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ViewTeacherChallenge : ContentPage
{
	public ViewTeacherChallenge()
	{
		// Builds the controls declared in XAML.
		InitializeComponent();
	}
}

/*
 * MAUI page code-behind whose layout comes entirely from compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DoubtSolvingLectureSchedulePage : ContentPage
{
    public DoubtSolvingLectureSchedulePage()
    {
        // Builds the XAML-declared content before the page is shown.
        InitializeComponent();
    }
}

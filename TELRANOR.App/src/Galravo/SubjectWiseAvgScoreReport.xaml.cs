/*
 * Code-behind for a MAUI page whose layout comes entirely from its compiled XAML.
 */
using Microsoft.Maui.Controls.Shapes;
namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SubjectWiseAvgScoreReport : ContentPage
{
    public SubjectWiseAvgScoreReport()
    {
        // Builds the XAML-declared controls; named elements stay null until this runs.
        InitializeComponent();        
    }
}

namespace TELRANOR.App.Views.Galravo;

public partial class GalravoTeacherHome : ContentPage
{
    /// <summary>
    /// Galravo Teacher Home
    /// </summary>
    public GalravoTeacherHome()
    {
        // Builds the controls declared in the markup; named elements are null before this call.
        InitializeComponent();
    }
}

namespace TELRANOR.App.Views.Galravo;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddQuestionsInTeacherChallengePage : ContentPage
{
    /// <summary>
    /// Builds the quiz card layout; behaviour comes from the XAML alone.
    /// </summary>
    public AddQuestionsInTeacherChallengePage()
    {
        // Must run first; the named XAML elements are null until it does.
        InitializeComponent();
    }
}

namespace TELRANOR.App.Views.Galravo;

public partial class GalravoTeacherHome : ContentPage
{
}

using TELRANOR.App.Models.Galravo.Student;
using Microsoft.Maui.Platform;

namespace TELRANOR.App.Views.Galravo
{
    public partial class GalravoStudentHome : ContentPage
    {
    }
}

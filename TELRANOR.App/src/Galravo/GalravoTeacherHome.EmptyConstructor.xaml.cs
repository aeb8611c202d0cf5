/*
 * Gives the page a parameterless constructor whose body runs no statements.
 */
using TELRANOR.App.Components;
using TELRANOR.App.ViewModels;
using YoutubeExplode.Search;

namespace TELRANOR.App.Views.Galravo;

public partial class GalravoTeacherHome : ContentPage
{
public GalravoTeacherHome()
{
}
}

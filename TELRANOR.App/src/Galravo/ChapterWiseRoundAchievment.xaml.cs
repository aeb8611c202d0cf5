/*
 * A page that only builds its XAML-defined content, with no data loading or event handling of its
 * own.
 */
namespace TELRANOR.App.Views.Galravo;

using TELRANOR.Core.Model;
using System.Text.Json;
using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChapterWiseRoundAchievment : ContentPage
{
    public ChapterWiseRoundAchievment()
	{
        InitializeComponent();
    }
}

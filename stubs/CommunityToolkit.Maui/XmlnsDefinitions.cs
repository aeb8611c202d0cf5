// Stands in for the CommunityToolkit.Maui packages' XAML namespace (packages not served here): the
// toolkit's xmlns, as the pages name it, maps to the namespace that holds MediaElement.
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

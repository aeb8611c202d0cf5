// Stands in for CommunityToolkit.Maui.Core's ToastDuration (package not served here): only the value the
// app uses.
namespace CommunityToolkit.Maui.Core;

public enum ToastDuration
{
    Short,
}

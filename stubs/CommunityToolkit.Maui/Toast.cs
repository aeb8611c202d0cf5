// Stands in for CommunityToolkit.Maui's Toast (package not served here): with only the members the app
// calls. Show writes the toast's text to the console, where the headless host shows it.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Alerts;

public class Toast
{
    readonly string text;

    Toast(string text)
    {
        this.text = text;
    }

    public static Toast Make(string message, ToastDuration duration, double textSize) => new Toast(message);

    public Task Show()
    {
        Console.WriteLine("Toast: " + text);
        return Task.CompletedTask;
    }
}

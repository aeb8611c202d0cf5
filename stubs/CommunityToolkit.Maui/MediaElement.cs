// Stands in for CommunityToolkit.Maui.MediaElement's MediaElement (package not served here): a plain
// stand-in for the video device with only the members the app calls. It keeps the Source and Aspect it is
// given (so a screen can show them) and plays nothing: no media is ever opened, so MediaOpened is never
// raised, and Stop has nothing to stop.
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views;

public class MediaElement : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(MediaElement), null);
    public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(MediaElement), Aspect.AspectFit);

    public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }

#pragma warning disable CS0067 // never raised: nothing is ever opened here
    public event EventHandler MediaOpened;
#pragma warning restore CS0067

    public void Stop()
    {
    }
}

// Stands in for InputKit.Maui's CheckBox (package not served here): a working check box with only the
// members the app calls. A tap (the TapGestureRecognizer's Command) toggles IsChecked; CheckChanged fires
// whenever IsChecked changes, by a tap, in code or through a binding, as the package's does.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace InputKit.Shared.Controls;

public class CheckBox : StackLayout
{
    readonly Label lblText = new Label();

    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox), "",
        propertyChanged: (bo, ov, nv) => ((CheckBox)bo).lblText.Text = (string)nv);
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
        propertyChanged: (bo, ov, nv) => ((CheckBox)bo).CheckChanged?.Invoke(bo, EventArgs.Empty));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CheckBox), null);
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CheckBox), null,
        propertyChanged: (bo, ov, nv) => ((CheckBox)bo).lblText.TextColor = (Color)nv);
    public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(CheckBox), 14.0,
        propertyChanged: (bo, ov, nv) => ((CheckBox)bo).lblText.FontSize = (double)nv);

    public CheckBox()
    {
        Orientation = StackOrientation.Horizontal;
        lblText.FontSize = TextFontSize;
        Children.Add(lblText);
        GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsChecked = !IsChecked) });
    }

    public event EventHandler CheckChanged;

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
}

// Stands in for InputKit.Maui's RadioButton (package not served here): a working radio button with only
// the members the app calls. A tap (the TapGestureRecognizer's Command) checks it and raises Clicked;
// checking it, by a tap or in code, unchecks the other RadioButtons of its RadioButtonGroupView.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace InputKit.Shared.Controls;

public class RadioButton : StackLayout
{
    readonly Label lblText = new Label();

    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButton), "",
        propertyChanged: (bo, ov, nv) => ((RadioButton)bo).lblText.Text = (string)nv);
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay,
        propertyChanged: (bo, ov, nv) => { if ((bool)nv) ((RadioButton)bo).UncheckOthersInGroup(); });
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RadioButton), null);
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RadioButton), null,
        propertyChanged: (bo, ov, nv) => ((RadioButton)bo).lblText.TextColor = (Color)nv);

    public RadioButton()
    {
        Orientation = StackOrientation.Horizontal;
        Children.Add(lblText);
        GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(() =>
            {
                IsChecked = true;
                Clicked?.Invoke(this, EventArgs.Empty);
            })
        });
    }

    public event EventHandler Clicked;

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

    void UncheckOthersInGroup()
    {
        Element parent = Parent;
        while (parent != null && parent is not RadioButtonGroupView)
            parent = parent.Parent;
        (parent as RadioButtonGroupView)?.UncheckAllBut(this);
    }
}

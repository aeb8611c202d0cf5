// Stands in for InputKit.Maui's RadioButtonGroupView (package not served here): a vertical layout that
// holds RadioButtons (at any depth, beside other views) and keeps at most one of them checked.
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace InputKit.Shared.Controls;

public class RadioButtonGroupView : StackLayout
{
    internal void UncheckAllBut(RadioButton checkedButton)
    {
        foreach (var radioButton in ((IVisualTreeElement)this).GetVisualTreeDescendants().OfType<RadioButton>())
        {
            if (radioButton != checkedButton)
                radioButton.IsChecked = false;
        }
    }
}

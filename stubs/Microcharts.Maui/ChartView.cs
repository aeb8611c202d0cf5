// Stands in for Microcharts.Maui's ChartView (package not served here): a view that keeps the Chart it is
// given (so a screen can show its entries) and renders nothing.
using Microsoft.Maui.Controls;

namespace Microcharts.Maui;

public class ChartView : View
{
    public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null);

    public Chart Chart { get => (Chart)GetValue(ChartProperty); set => SetValue(ChartProperty, value); }
}

// Stands in for Microcharts' ChartEntry (package not served here): one value of a chart with the colour
// and labels the app gives it; kept, never drawn.
using SkiaSharp;

namespace Microcharts;

public class ChartEntry
{
    public ChartEntry(float value)
    {
        Value = value;
    }

    public float Value { get; }
    public SKColor Color { get; set; }
    public string Label { get; set; }
    public string ValueLabel { get; set; }
}

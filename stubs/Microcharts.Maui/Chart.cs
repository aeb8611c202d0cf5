// Stands in for Microcharts' Chart, BarChart and LineChart (package not served here): the entries and the
// label size that the app sets are kept; nothing is drawn.
namespace Microcharts;

public abstract class Chart
{
    public IEnumerable<ChartEntry> Entries { get; set; }
    public float LabelTextSize { get; set; } = 16;
}

public class BarChart : Chart
{
}

public class LineChart : Chart
{
}

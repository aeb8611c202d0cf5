using System.Globalization;

namespace TELRANOR.App.Behavior
{
    /// <summary>
    /// A score in percent (0 to 100, as the Galravo scores are) to a ProgressBar's Progress
    /// (0 to 1).
    /// </summary>
    public class ScoreToProgressConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) / 100;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) * 100;
        }
    }
}

using System.Globalization;

namespace TELRANOR.App.Behavior
{
    /// <summary>
    /// Background of a chat message: true (sent by the signed-in member) gives LightGreen,
    /// false gives White. Declared app-wide in App.xaml; no page binds it yet.
    /// </summary>
    public class SenderColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Colors.LightGreen : Colors.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

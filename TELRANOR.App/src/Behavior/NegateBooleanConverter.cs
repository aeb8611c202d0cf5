using System.Globalization;

namespace TELRANOR.App.Behavior
{
    /// <summary>
    /// true ⇄ false, e.g. IsVisible="{Binding IsActive, Converter=...}" shows a control only
    /// while the item is not active.
    /// </summary>
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}

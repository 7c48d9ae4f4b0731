/*
 * Maps a bound value to a visibility flag.
 */
using System.Globalization;

namespace elvotor.Converters
{
    // True when the bound value has something to show.
    public class VisibleConverter : IValueConverter
    {
        /// <summary>
        /// A bool passes through unchanged. Otherwise null or whitespace gives false, so "  " is
        /// false and 0 is true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is bool b ? b : !string.IsNullOrWhiteSpace(value?.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}

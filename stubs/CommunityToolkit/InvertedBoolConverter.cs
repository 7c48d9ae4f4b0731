// Stand-in for CommunityToolkit.Maui's InvertedBoolConverter.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters
{
    public class InvertedBoolConverter : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
    }
}

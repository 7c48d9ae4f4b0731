using System.Globalization;
using Microsoft.Maui.Controls.Xaml;

namespace elvotor.Converters
{
    // True when the bound value is neither null nor an empty string; usable as a markup extension.
    public class IsNotNullOrEmptyConverter : IValueConverter, IMarkupExtension<IsNotNullOrEmptyConverter>
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !string.IsNullOrEmpty(value?.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();

        public IsNotNullOrEmptyConverter ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}

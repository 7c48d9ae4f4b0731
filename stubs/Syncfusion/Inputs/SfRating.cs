// Stand-in for Syncfusion.Maui.Inputs' SfRating: holds its value (clamped to the item count, rounded to its precision) and raises ValueChanged; nothing is drawn.
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Inputs
{
    public enum Precision { Standard, Half, Exact }

    public class RatingSettings : BindableObject
    {
        public Brush RatedFill { get; set; }
        public Brush UnratedFill { get; set; }
        public double RatedStrokeThickness { get; set; }
        public double UnratedStrokeThickness { get; set; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(double oldValue, double newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double OldValue { get; }
        public double NewValue { get; }
    }

    public class SfRating : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d, BindingMode.TwoWay,
            coerceValue: (b, v) => ((SfRating)b).Coerce((double)v),
            propertyChanged: (b, o, n) => ((SfRating)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n)));

        public static readonly BindableProperty ItemCountProperty = BindableProperty.Create(nameof(ItemCount), typeof(int), typeof(SfRating), 5);

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int ItemCount
        {
            get => (int)GetValue(ItemCountProperty);
            set => SetValue(ItemCountProperty, value);
        }

        public double ItemSize { get; set; } = 50;
        public Precision Precision { get; set; }
        public bool IsReadOnly { get; set; }
        public RatingSettings RatingSettings { get; set; } = new();

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        double Coerce(double value)
        {
            value = Math.Clamp(value, 0, ItemCount);
            return Precision switch
            {
                Precision.Standard => Math.Round(value, MidpointRounding.AwayFromZero),
                Precision.Half => Math.Round(value * 2, MidpointRounding.AwayFromZero) / 2,
                _ => value,
            };
        }
    }
}

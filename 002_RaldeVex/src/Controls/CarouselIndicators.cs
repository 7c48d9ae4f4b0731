/*
 * Draws page dots as Image children of a horizontal row. Every one of the six bindable properties
 * runs the same Refresh on change, and Refresh throws the children away and builds them all again
 * from the current values. Changing Position, the item source or a dot size therefore costs one
 * full rebuild.
 */
using System.Collections;

namespace elvotor.Controls
{
    // A row of dots under a carousel: one per item, the one at Position drawn as SelectedIndicator.
    public class CarouselIndicators : StackLayout
    {
        /// <summary>
        /// Zero-based index of the dot drawn with SelectedIndicator.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselIndicators), 0, propertyChanged: Refresh);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselIndicators), null, propertyChanged: Refresh);

        public static readonly BindableProperty SelectedIndicatorProperty =
            BindableProperty.Create(nameof(SelectedIndicator), typeof(string), typeof(CarouselIndicators), string.Empty, propertyChanged: Refresh);

        public static readonly BindableProperty UnselectedIndicatorProperty =
            BindableProperty.Create(nameof(UnselectedIndicator), typeof(string), typeof(CarouselIndicators), string.Empty, propertyChanged: Refresh);

        public static readonly BindableProperty IndicatorWidthProperty =
            BindableProperty.Create(nameof(IndicatorWidth), typeof(double), typeof(CarouselIndicators), 0.0, propertyChanged: Refresh);

        public static readonly BindableProperty IndicatorHeightProperty =
            BindableProperty.Create(nameof(IndicatorHeight), typeof(double), typeof(CarouselIndicators), 0.0, propertyChanged: Refresh);

        public CarouselIndicators()
        {
            // Set here so every instance lays its dots out side by side and centred.
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
        }

        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string SelectedIndicator { get => (string)GetValue(SelectedIndicatorProperty); set => SetValue(SelectedIndicatorProperty, value); }
        public string UnselectedIndicator { get => (string)GetValue(UnselectedIndicatorProperty); set => SetValue(UnselectedIndicatorProperty, value); }
        public double IndicatorWidth { get => (double)GetValue(IndicatorWidthProperty); set => SetValue(IndicatorWidthProperty, value); }
        public double IndicatorHeight { get => (double)GetValue(IndicatorHeightProperty); set => SetValue(IndicatorHeightProperty, value); }

        /// <summary>
        /// Static because BindableProperty callbacks are shared, so the instance is recovered from
        /// bindable.
        /// </summary>
        static void Refresh(BindableObject bindable, object oldValue, object newValue)
        {
            var indicators = (CarouselIndicators)bindable;
            indicators.Children.Clear();
            // With no items there are no dots, since the children were already cleared.
            if (indicators.ItemsSource == null)
                return;
            // Counts by enumerating the source, so any IEnumerable works without needing a Count
            // property.
            var count = indicators.ItemsSource.Cast<object>().Count();
            for (var i = 0; i < count; i++)
            {
                // With 3 items and Position 1 this adds images Unselected, Selected, Unselected. A
                // Position outside 0 to count minus 1 leaves every dot unselected.
                indicators.Children.Add(new Image
                {
                    Source = i == indicators.Position ? indicators.SelectedIndicator : indicators.UnselectedIndicator,
                    WidthRequest = indicators.IndicatorWidth,
                    HeightRequest = indicators.IndicatorHeight,
                });
            }
        }
    }
}

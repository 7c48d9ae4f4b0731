// Stands in for Syncfusion.Maui.Carousel's SfCarousel: shows the selected item through the item template; a swipe moves to the next item.
using System.Collections;
using System.Collections.Specialized;
using StandIn.Device;

namespace Syncfusion.Maui.Carousel
{
    public enum ViewMode { Default, Linear }

    public class SfCarousel : ContentView, IConsoleView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfCarousel), null, propertyChanged: ItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfCarousel), null, propertyChanged: (b, o, n) => ((SfCarousel)b).Realize());
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfCarousel), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfCarousel)b).Realize());
        public static readonly BindableProperty ViewModeProperty =
            BindableProperty.Create(nameof(ViewMode), typeof(ViewMode), typeof(SfCarousel), ViewMode.Default);
        public static readonly BindableProperty RotationAngleProperty =
            BindableProperty.Create(nameof(RotationAngle), typeof(int), typeof(SfCarousel), 45);
        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(nameof(ItemWidth), typeof(double), typeof(SfCarousel), 150d);
        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(double), typeof(SfCarousel), 150d);
        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(double), typeof(SfCarousel), 18d);
        public static readonly BindableProperty SelectedItemOffsetProperty =
            BindableProperty.Create(nameof(SelectedItemOffset), typeof(double), typeof(SfCarousel), 18d);

        object shown;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public ViewMode ViewMode { get => (ViewMode)GetValue(ViewModeProperty); set => SetValue(ViewModeProperty, value); }
        public int RotationAngle { get => (int)GetValue(RotationAngleProperty); set => SetValue(RotationAngleProperty, value); }
        public double ItemWidth { get => (double)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public double ItemHeight { get => (double)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public double Offset { get => (double)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
        public double SelectedItemOffset { get => (double)GetValue(SelectedItemOffsetProperty); set => SetValue(SelectedItemOffsetProperty, value); }

        List<object> Items => ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (SfCarousel)bindable;
            if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= carousel.OnItemsChanged;
            if (newValue is INotifyCollectionChanged n) n.CollectionChanged += carousel.OnItemsChanged;
            carousel.Realize();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Realize();

        // The selected item, drawn through the item template with the item as its binding context.
        void Realize()
        {
            // This stub builds only the selected item and none of its neighbours. ViewMode,
            // RotationAngle, ItemWidth, ItemHeight and both offsets are stored, but nothing here
            // reads them, whereas Syncfusion's carousel lays out the other items around the
            // selected one.
            var items = Items;
            var item = SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null;
            if (item != null && ReferenceEquals(item, shown) && Content != null)
                return;
            shown = item;
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            var view = ItemTemplate.CreateContent(item, this) as View;
            if (view != null)
                view.BindingContext = item;
            Content = view;
        }

        public void Render(ScreenBuilder screen)
        {
            var count = Items.Count;
            // A swipe in this stub only moves forward, and none is offered on the last item; the
            // real control also swipes back.
            var swipe = SelectedIndex < count - 1 ? new ConsoleAction { Swipe = () => SelectedIndex++ } : null;
            screen.Block(swipe, this, () =>
            {
                if (count > 1) screen.Text($"(slide {SelectedIndex + 1} of {count})");
                screen.View(Content);
            }, false);
        }
    }
}

/*
 * Builds its own content as a stack of views, one per item made from ItemTemplate, and rebuilds
 * all of it whenever ItemsSource, ItemTemplate or the source's collection changes. A tap on any
 * view stores its item in SelectedItem and then raises ItemSelected.
 */
using System.Collections;
using System.Collections.Specialized;

namespace elvotor.Controls
{
    // A scroll view that lays out one templated view per item and reports the tapped item.
    public class TLScrollView : ScrollView
    {
        /// <summary>
        /// Changing the source moves the CollectionChanged subscription from the old collection to
        /// the new one before rendering.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(TLScrollView), null, propertyChanged: (b, o, n) => ((TLScrollView)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(TLScrollView), null, propertyChanged: (b, o, n) => ((TLScrollView)b).Render());

        /// <summary>
        /// TwoWay, so a tap's assignment writes back to the bound property.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(TLScrollView), null, BindingMode.TwoWay);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public event EventHandler ItemSelected;

        void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // Unsubscribing stops changes to a replaced collection from triggering more renders of
            // this view.
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= ItemsSourceCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += ItemsSourceCollectionChanged;
            Render();
        }

        void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Render();

        /// <summary>
        /// Rebuilds every item view from scratch, so any one change recreates all views and their
        /// tap recognizers.
        /// </summary>
        public void Render()
        {
            // Without either the template or the source nothing is shown, and earlier content is
            // dropped.
            if (ItemTemplate == null || ItemsSource == null)
            {
                Content = null;
                return;
            }

            // Vertical scrolling stacks items vertically; every other ScrollOrientation value
            // stacks them horizontally.
            var layout = new StackLayout
            {
                Orientation = Orientation == ScrollOrientation.Vertical ? StackOrientation.Vertical : StackOrientation.Horizontal
            };

            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                // Templates that yield a ViewCell are unwrapped to its View. Any other result is
                // cast to View and throws if it is not one.
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;

                var tap = new TapGestureRecognizer();
                // Captures this iteration's item, so each view reports its own item.
                tap.Tapped += (s, e) =>
                {
                    // Set before the event so handlers read the new selection. Tapping the same
                    // item again still raises ItemSelected.
                    SelectedItem = item;
                    ItemSelected?.Invoke(this, EventArgs.Empty);
                };
                view.GestureRecognizers.Add(tap);
                layout.Children.Add(view);
            }

            Content = layout;
        }
    }
}

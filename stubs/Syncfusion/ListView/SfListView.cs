// Stands in for Syncfusion.Maui.ListView's SfListView: realizes its item template (or selector) per display item of its DataSource,
// with header, footer, group-header, load-more, empty and swipe templates, and raises tapped/double-tapped/long-press/swipe/scroll/loaded events.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Syncfusion.Maui.DataSource.Extensions;
using Syncfusion.Maui.GridCommon.ScrollAxis;

namespace Syncfusion.Maui.ListView
{
    public enum ItemType { Record, GroupHeader, Header, Footer, LoadMore }
    public enum AutoFitMode { None, Height, DynamicHeight }
    public enum SelectionMode { None, Single, SingleDeselect, Multiple }
    public enum LoadMoreOption { None, Manual, Auto, AutoOnScroll }
    public enum LoadMorePosition { Start, End }
    public enum ItemsLayoutOrientation { Vertical, Horizontal }

    public class ItemTappedEventArgs : EventArgs
    {
        public object DataItem { get; set; }
        public ItemType ItemType { get; set; }
        public Point Position { get; set; }
        public bool Handled { get; set; }
    }

    public class ItemDoubleTappedEventArgs : ItemTappedEventArgs { }
    public class ItemLongPressEventArgs : ItemTappedEventArgs { }
    public class ListViewLoadedEventArgs : EventArgs { }

    public class SwipeStartingEventArgs : EventArgs
    {
        public object DataItem { get; set; }
        public SwipeDirection Direction { get; set; }
        public int Index { get; set; }
        public bool Cancel { get; set; }
    }

    public class SwipingEventArgs : EventArgs
    {
        public object DataItem { get; set; }
        public SwipeDirection Direction { get; set; }
        public int Index { get; set; }
        public double OffSet { get; set; }
        public bool Handled { get; set; }
    }

    public class SwipeEndedEventArgs : EventArgs
    {
        public object DataItem { get; set; }
        public SwipeDirection Direction { get; set; }
        public int Index { get; set; }
        public double Offset { get; set; }
    }

    /// <summary>The busy indicator of the load-more view.</summary>
    public class ListViewLoadMoreIndicator : ActivityIndicator { }

    /// <summary>One realized line of the list: its template's view, with the gestures the device sends to the list.</summary>
    public class ListViewItem : ContentView
    {
        internal SfListView ListView;
        internal View ItemView;
        internal View SwipeView;

        public ListViewItem() { }

        public ItemType ItemType { get; internal set; }
        public object DataItem { get; internal set; }

        internal void Wire(SfListView listView) => ListView = listView;

        public void Tap() => ListView?.OnItemTapped(this);
        public void DoubleTap() => ListView?.OnItemDoubleTapped(this);
        public void LongPress() => ListView?.OnItemLongPress(this);
        public void Swipe(SwipeDirection direction) => ListView?.OnItemSwiped(this, direction);
    }

    public class ListViewRecordItem : ListViewItem { }
    public class ListViewGroupHeaderItem : ListViewItem { }
    public class ListViewHeaderItem : ListViewItem { }
    public class ListViewFooterItem : ListViewItem { }
    public class ListViewLoadMoreItem : ListViewItem { }
    public class ListViewEmptyItem : ListViewItem { }

    /// <summary>Holds the realized lines in order.</summary>
    public class VisualContainer : StackLayout
    {
        /// <summary>
        /// Every line counts as this fixed height when offsets are turned into lines, whatever
        /// ItemSize, ItemSpacing or AutoFitMode say, unlike Syncfusion's list, which measures its
        /// items.
        /// </summary>
        internal const double LineExtent = 40;

        public ScrollAxisBase ScrollRows { get; } = new ScrollAxisBase();

        public double TotalExtent => ScrollRows.LineCount * LineExtent;
    }

    public class ListViewScrollView : ScrollView
    {
        public event EventHandler<ScrolledEventArgs> Scrolled;

        internal void RaiseScrolled(double y) => Scrolled?.Invoke(this, new ScrolledEventArgs(0, y));
    }

    /// <summary>How the lines are laid out; the list scrolls through it.</summary>
    public abstract class ListViewLayout
    {
        internal SfListView ListView;
        internal int ScrollIndex = -1;
        internal ScrollToPosition ScrollToPosition;
        internal bool DisableAnimaion;

        /// <summary>
        /// The position and animation arguments are ignored in this stub, and the row simply
        /// becomes the scroll line, while Syncfusion's layout aligns the row as asked and can
        /// animate to it.
        /// </summary>
        public void ScrollToRowIndex(int rowIndex, ScrollToPosition position = ScrollToPosition.Start, bool disableAnimation = false) =>
            ListView?.ScrollToLine(rowIndex);

        internal void ResetListViewItems() => ListView?.Rebuild();
    }

    public class LinearLayout : ListViewLayout { }

    public class SfListView : ContentView, StandIn.Device.IConsoleView
    {
        static BindableProperty P<T>(string name, T value = default, Action<SfListView> changed = null) =>
            BindableProperty.Create(name, typeof(T), typeof(SfListView), value,
                propertyChanged: changed == null ? null : (b, o, n) => changed((SfListView)b));

        public static readonly BindableProperty ItemsSourceProperty = P<object>(nameof(ItemsSource), null, l => l.DataSource.Source = l.ItemsSource as IEnumerable);
        public static readonly BindableProperty ItemTemplateProperty = P<DataTemplate>(nameof(ItemTemplate), null, l => l.Rebuild());
        public static readonly BindableProperty HeaderTemplateProperty = P<DataTemplate>(nameof(HeaderTemplate), null, l => l.Rebuild());
        public static readonly BindableProperty FooterTemplateProperty = P<DataTemplate>(nameof(FooterTemplate), null, l => l.Rebuild());
        public static readonly BindableProperty GroupHeaderTemplateProperty = P<DataTemplate>(nameof(GroupHeaderTemplate), null, l => l.Rebuild());
        public static readonly BindableProperty LoadMoreTemplateProperty = P<DataTemplate>(nameof(LoadMoreTemplate), null, l => l.Rebuild());
        public static readonly BindableProperty EmptyViewProperty = P<object>(nameof(EmptyView), null, l => l.Rebuild());
        public static readonly BindableProperty StartSwipeTemplateProperty = P<DataTemplate>(nameof(StartSwipeTemplate));
        public static readonly BindableProperty EndSwipeTemplateProperty = P<DataTemplate>(nameof(EndSwipeTemplate));
        public static readonly BindableProperty LoadMoreOptionProperty = P(nameof(LoadMoreOption), LoadMoreOption.None, l => l.Rebuild());
        public static readonly BindableProperty LoadMorePositionProperty = P(nameof(LoadMorePosition), LoadMorePosition.End, l => l.Rebuild());
        public static readonly BindableProperty LoadMoreCommandProperty = P<ICommand>(nameof(LoadMoreCommand));
        public static readonly BindableProperty LoadMoreCommandParameterProperty = P<object>(nameof(LoadMoreCommandParameter));
        public static readonly BindableProperty IsLazyLoadingProperty = P(nameof(IsLazyLoading), false);
        public static readonly BindableProperty SelectionModeProperty = P(nameof(SelectionMode), SelectionMode.Single);
        public static readonly BindableProperty SelectedItemProperty = P<object>(nameof(SelectedItem));
        public static readonly BindableProperty SelectionBackgroundProperty = P<Brush>(nameof(SelectionBackground));
        public static readonly BindableProperty AllowSwipingProperty = P(nameof(AllowSwiping), false);
        public static readonly BindableProperty SwipeOffsetProperty = P(nameof(SwipeOffset), 200d);
        /// <summary>
        /// ItemSpacing and the properties after it are only stored, and nothing in this stub reads
        /// them, whereas Syncfusion's list uses them to size, pin, colour and scroll its items.
        /// </summary>
        public static readonly BindableProperty ItemSpacingProperty = P(nameof(ItemSpacing), default(Thickness));
        public static readonly BindableProperty ItemSizeProperty = P(nameof(ItemSize), 48d);
        public static readonly BindableProperty AutoFitModeProperty = P(nameof(AutoFitMode), AutoFitMode.None);
        public static readonly BindableProperty IsStickyHeaderProperty = P(nameof(IsStickyHeader), false);
        public static readonly BindableProperty IsStickyFooterProperty = P(nameof(IsStickyFooter), false);
        public static readonly BindableProperty IsStickyGroupHeaderProperty = P(nameof(IsStickyGroupHeader), false);
        public static readonly BindableProperty FooterSizeProperty = P(nameof(FooterSize), 0d);
        public static readonly BindableProperty ScrollBarVisibilityProperty = P(nameof(ScrollBarVisibility), ScrollBarVisibility.Default);
        public static readonly BindableProperty IsScrollingEnabledProperty = P(nameof(IsScrollingEnabled), true);
        public static readonly BindableProperty MouseHoverColorProperty = P<Color>(nameof(MouseHoverColor));
        public static readonly BindableProperty RippleColorProperty = P<Color>(nameof(RippleColor));
        public static readonly BindableProperty OrientationProperty = P(nameof(Orientation), ItemsLayoutOrientation.Vertical);

        bool isViewLoaded;
        ListViewItem swipedItem;

        public SfListView()
        {
            DataSource = new Syncfusion.Maui.DataSource.DataSource();
            DataSource.DisplayItems.CollectionChanged += OnDisplayItemsChanged;
            VisualContainer = new VisualContainer();
            ScrollView = new ListViewScrollView { Content = VisualContainer };
            ItemsLayout = new LinearLayout();
            Content = ScrollView;
            ((VisualElement)this).Loaded += (s, e) => IsViewLoaded = true;
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemDoubleTappedEventArgs> ItemDoubleTapped;
        public event EventHandler<ItemLongPressEventArgs> ItemLongPress;
        public event EventHandler<SwipeStartingEventArgs> SwipeStarting;
        public event EventHandler<SwipingEventArgs> Swiping;
        public event EventHandler<SwipeEndedEventArgs> SwipeEnded;
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;
        public new event EventHandler<ListViewLoadedEventArgs> Loaded;

        public Syncfusion.Maui.DataSource.DataSource DataSource { get; }

        public ListViewLayout ItemsLayout
        {
            get => itemsLayout;
            set
            {
                itemsLayout = value;
                if (value != null)
                    value.ListView = this;
            }
        }

        ListViewLayout itemsLayout;

        internal VisualContainer VisualContainer { get; }
        internal ListViewScrollView ScrollView { get; }

        /// <summary>True once the list is on screen; raises <see cref="Loaded"/> the first time.</summary>
        internal virtual bool IsViewLoaded
        {
            get => isViewLoaded;
            set
            {
                if (isViewLoaded || !value)
                    return;
                isViewLoaded = true;
                Rebuild();
                Loaded?.Invoke(this, new ListViewLoadedEventArgs());
            }
        }

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public DataTemplate LoadMoreTemplate { get => (DataTemplate)GetValue(LoadMoreTemplateProperty); set => SetValue(LoadMoreTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        public DataTemplate StartSwipeTemplate { get => (DataTemplate)GetValue(StartSwipeTemplateProperty); set => SetValue(StartSwipeTemplateProperty, value); }
        public DataTemplate EndSwipeTemplate { get => (DataTemplate)GetValue(EndSwipeTemplateProperty); set => SetValue(EndSwipeTemplateProperty, value); }
        public LoadMoreOption LoadMoreOption { get => (LoadMoreOption)GetValue(LoadMoreOptionProperty); set => SetValue(LoadMoreOptionProperty, value); }
        public LoadMorePosition LoadMorePosition { get => (LoadMorePosition)GetValue(LoadMorePositionProperty); set => SetValue(LoadMorePositionProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public object LoadMoreCommandParameter { get => GetValue(LoadMoreCommandParameterProperty); set => SetValue(LoadMoreCommandParameterProperty, value); }
        public bool IsLazyLoading { get => (bool)GetValue(IsLazyLoadingProperty); set => SetValue(IsLazyLoadingProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public Brush SelectionBackground { get => (Brush)GetValue(SelectionBackgroundProperty); set => SetValue(SelectionBackgroundProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }
        public double SwipeOffset { get => (double)GetValue(SwipeOffsetProperty); set => SetValue(SwipeOffsetProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public bool IsStickyHeader { get => (bool)GetValue(IsStickyHeaderProperty); set => SetValue(IsStickyHeaderProperty, value); }
        public bool IsStickyFooter { get => (bool)GetValue(IsStickyFooterProperty); set => SetValue(IsStickyFooterProperty, value); }
        public bool IsStickyGroupHeader { get => (bool)GetValue(IsStickyGroupHeaderProperty); set => SetValue(IsStickyGroupHeaderProperty, value); }
        public double FooterSize { get => (double)GetValue(FooterSizeProperty); set => SetValue(FooterSizeProperty, value); }
        public ScrollBarVisibility ScrollBarVisibility { get => (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty); set => SetValue(ScrollBarVisibilityProperty, value); }
        public bool IsScrollingEnabled { get => (bool)GetValue(IsScrollingEnabledProperty); set => SetValue(IsScrollingEnabledProperty, value); }
        public Color MouseHoverColor { get => (Color)GetValue(MouseHoverColorProperty); set => SetValue(MouseHoverColorProperty, value); }
        public Color RippleColor { get => (Color)GetValue(RippleColorProperty); set => SetValue(RippleColorProperty, value); }
        public ItemsLayoutOrientation Orientation { get => (ItemsLayoutOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        /// <summary>Realizes the display items at <paramref name="startIndex"/>..<paramref name="endIndex"/> again; without <paramref name="canReload"/> the items keep their templates.</summary>
        public void RefreshItem(int startIndex = -1, int endIndex = -1, bool canReload = false)
        {
            if (startIndex < 0 || endIndex < startIndex)
            {
                Rebuild();
                return;
            }

            if (!canReload)
                return;

            for (int i = startIndex; i <= endIndex && i < DataSource.DisplayItems.Count; i++)
            {
                var data = DataSource.DisplayItems[i];
                var old = RecordItems().FirstOrDefault(x => ReferenceEquals(x.DataItem, data));
                if (old == null)
                    continue;
                int at = VisualContainer.Children.IndexOf(old);
                VisualContainer.Children.RemoveAt(at);
                VisualContainer.Children.Insert(at, CreateDataItem(data));
            }
        }

        public void RefreshView() => Rebuild();

        /// <summary>
        /// The animate argument is ignored here, and the swipe view is taken out at once, unlike
        /// Syncfusion's list, which can slide it back.
        /// </summary>
        public void ResetSwipeItem(bool animate = true)
        {
            if (swipedItem?.SwipeView != null && swipedItem.Content is Grid grid)
            {
                grid.Children.Remove(swipedItem.SwipeView);
                swipedItem.SwipeView = null;
            }

            swipedItem = null;
        }

        public void ScrollTo(double offset, bool animated = false)
        {
            int line = (int)Math.Max(0, Math.Round(offset / VisualContainer.LineExtent));
            ScrollToLine(Math.Min(line, Math.Max(0, VisualContainer.ScrollRows.LineCount - 1)));
        }

        public void ScrollTo(object item, ScrollToPosition position = ScrollToPosition.Start, bool animated = false)
        {
            var line = VisualContainer.Children.OfType<ListViewItem>().ToList().FindIndex(x => ReferenceEquals(x.DataItem, item));
            if (line >= 0)
                ScrollToLine(line);
        }

        internal void ScrollToLine(int line)
        {
            VisualContainer.ScrollRows.ScrollLineIndex = Math.Max(0, line);
            ScrollView.RaiseScrolled(VisualContainer.ScrollRows.ScrollLineIndex * VisualContainer.LineExtent);
            if (VisualContainer.ScrollRows.ScrollLineIndex == 0 && LoadMoreOption == LoadMoreOption.Auto && LoadMorePosition == LoadMorePosition.Start)
                LoadMore();
        }

        /// <summary>Runs the load-more command, as the load-more view does when tapped (or, for Auto, when it comes into view).</summary>
        public void LoadMore()
        {
            if (!IsLazyLoading && LoadMoreCommand != null && LoadMoreCommand.CanExecute(LoadMoreCommandParameter))
                LoadMoreCommand.Execute(LoadMoreCommandParameter);
        }

        IEnumerable<ListViewItem> RecordItems() =>
            VisualContainer.Children.OfType<ListViewItem>().Where(x => x.ItemType == ItemType.Record || x.ItemType == ItemType.GroupHeader);

        int FirstDataLine() =>
            VisualContainer.Children.OfType<ListViewItem>().TakeWhile(x => x.ItemType == ItemType.Header || x.ItemType == ItemType.LoadMore).Count();

        void OnDisplayItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0 && RecordItems().Count() + e.NewItems.Count == DataSource.DisplayItems.Count
                && !VisualContainer.Children.OfType<ListViewEmptyItem>().Any())
            {
                int line = FirstDataLine() + e.NewStartingIndex;
                foreach (var data in e.NewItems)
                    VisualContainer.Children.Insert(line++, CreateDataItem(data));
                UpdateLines();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && RecordItems().Count() - e.OldItems.Count == DataSource.DisplayItems.Count && DataSource.DisplayItems.Count > 0)
            {
                foreach (var data in e.OldItems)
                {
                    var item = RecordItems().FirstOrDefault(x => ReferenceEquals(x.DataItem, data));
                    if (item != null)
                        VisualContainer.Children.Remove(item);
                }

                UpdateLines();
            }
            else
            {
                Rebuild();
            }
        }

        /// <summary>Realizes every line again: header, load more at the start, the display items, load more at the end, footer.</summary>
        internal void Rebuild()
        {
            if (VisualContainer == null)
                return;
            swipedItem = null;
            foreach (var old in VisualContainer.Children.OfType<ListViewItem>())
                old.Content = null;
            VisualContainer.Children.Clear();
            if (HeaderTemplate != null)
                VisualContainer.Children.Add(CreateItem(new ListViewHeaderItem(), HeaderTemplate, BindingContext, ItemType.Header));
            if (LoadMoreOption != LoadMoreOption.None && LoadMorePosition == LoadMorePosition.Start)
                VisualContainer.Children.Add(CreateLoadMoreItem());
            // Every display item is realized at once, whereas Syncfusion's list realizes only the
            // items in view and reuses their views.
            foreach (var data in DataSource.DisplayItems)
                VisualContainer.Children.Add(CreateDataItem(data));
            if (DataSource.DisplayItems.Count == 0 && EmptyView != null)
            {
                var empty = new ListViewEmptyItem { ItemType = ItemType.Record };
                empty.Content = EmptyView as View ?? new Label { Text = EmptyView.ToString() };
                VisualContainer.Children.Add(empty);
            }

            if (LoadMoreOption != LoadMoreOption.None && LoadMorePosition == LoadMorePosition.End)
                VisualContainer.Children.Add(CreateLoadMoreItem());
            if (FooterTemplate != null)
                VisualContainer.Children.Add(CreateItem(new ListViewFooterItem(), FooterTemplate, BindingContext, ItemType.Footer));
            UpdateLines();
        }

        void UpdateLines() => VisualContainer.ScrollRows.LineCount = VisualContainer.Children.Count;

        ListViewItem CreateDataItem(object data) => data is GroupResult
            ? CreateItem(new ListViewGroupHeaderItem(), GroupHeaderTemplate, data, ItemType.GroupHeader)
            : CreateItem(new ListViewRecordItem(), ItemTemplate, data, ItemType.Record);

        ListViewItem CreateLoadMoreItem()
        {
            var item = new ListViewLoadMoreItem { ItemType = ItemType.LoadMore, ListView = this };
            View view;
            if (LoadMoreTemplate != null)
            {
                view = Realize(LoadMoreTemplate, this);
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => LoadMore();
                item.GestureRecognizers.Add(tap);
            }
            else
            {
                var button = new Button { Text = "Load More" };
                button.Clicked += (s, e) => LoadMore();
                button.SetBinding(IsVisibleProperty, new Binding(nameof(IsLazyLoading), source: this, converter: new NotConverter()));
                var indicator = new ListViewLoadMoreIndicator();
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsLazyLoading), source: this));
                indicator.SetBinding(IsVisibleProperty, new Binding(nameof(IsLazyLoading), source: this));
                view = new StackLayout { Children = { button, indicator } };
            }

            item.Content = view;
            return item;
        }

        ListViewItem CreateItem(ListViewItem item, DataTemplate template, object data, ItemType type)
        {
            item.ItemType = type;
            item.DataItem = data;
            if (type == ItemType.Record || type == ItemType.GroupHeader)
                item.BindingContext = data;
            item.Wire(this);
            var view = template == null ? new Label { Text = data?.ToString() } : Realize(template, data);
            item.ItemView = view;
            item.Content = view;
            return item;
        }

        View Realize(DataTemplate template, object data)
        {
            while (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(data, this);
            var content = template?.CreateContent();
            var view = content is ViewCell cell ? cell.View : content as View;
            if (view?.Parent is ListViewItem oldHolder)
                oldHolder.Content = null;
            return view ?? new Label { Text = data?.ToString() };
        }

        internal void OnItemTapped(ListViewItem item)
        {
            if (item.ItemType == ItemType.LoadMore)
            {
                LoadMore();
                return;
            }

            // Position is always (0, 0) here, while Syncfusion's list reports the touch point
            // within the item.
            var args = new ItemTappedEventArgs { DataItem = item.DataItem, ItemType = item.ItemType, Position = new Point(0, 0) };
            ItemTapped?.Invoke(this, args);
            // In this stub, Multiple selects like Single by replacing SelectedItem, and no
            // SelectionChanging event comes first. Syncfusion's list keeps a SelectedItems
            // collection for it and raises SelectionChanging before the change.
            if (!args.Handled && item.ItemType == ItemType.Record && SelectionMode != SelectionMode.None)
            {
                var old = SelectedItem;
                SelectedItem = SelectionMode == SelectionMode.SingleDeselect && Equals(old, item.DataItem) ? null : item.DataItem;
                SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(old, SelectedItem));
            }
        }

        internal void OnItemDoubleTapped(ListViewItem item) =>
            ItemDoubleTapped?.Invoke(this, new ItemDoubleTappedEventArgs { DataItem = item.DataItem, ItemType = item.ItemType });

        internal void OnItemLongPress(ListViewItem item) =>
            ItemLongPress?.Invoke(this, new ItemLongPressEventArgs { DataItem = item.DataItem, ItemType = item.ItemType });

        /// <summary>Swiping right shows the start swipe template, left the end one, beside the item, as far as <see cref="SwipeOffset"/>.</summary>
        internal void OnItemSwiped(ListViewItem item, SwipeDirection direction)
        {
            if (!AllowSwiping || item.ItemType != ItemType.Record)
                return;
            ResetSwipeItem(false);
            int index = DataSource.DisplayItems.IndexOf(item.DataItem);
            var starting = new SwipeStartingEventArgs { DataItem = item.DataItem, Direction = direction, Index = index };
            SwipeStarting?.Invoke(this, starting);
            if (starting.Cancel)
                return;
            // The swipe happens in a single step here, with one Swiping event carrying the full
            // SwipeOffset, whereas Syncfusion's list raises Swiping repeatedly with the growing
            // offset while the finger moves.
            var swiping = new SwipingEventArgs { DataItem = item.DataItem, Direction = direction, Index = index, OffSet = SwipeOffset };
            Swiping?.Invoke(this, swiping);
            var template = direction == SwipeDirection.Right ? StartSwipeTemplate : EndSwipeTemplate;
            if (template != null && !swiping.Handled)
            {
                var swipeView = Realize(template, item.DataItem);
                swipeView.BindingContext = item.DataItem;
                item.Content = null;
                var grid = new Grid { Children = { item.ItemView, swipeView } };
                item.Content = grid;
                item.SwipeView = swipeView;
                swipedItem = item;
            }

            SwipeEnded?.Invoke(this, new SwipeEndedEventArgs { DataItem = item.DataItem, Direction = direction, Index = index, Offset = swiping.OffSet });
        }

        /// <summary>Shows the lines on the console; each record can be tapped, double-tapped, held and swiped. Being shown loads the view.</summary>
        void StandIn.Device.IConsoleView.Render(StandIn.Device.ScreenBuilder screen)
        {
            IsViewLoaded = true;
            foreach (var item in VisualContainer.Children.OfType<ListViewItem>().ToList())
            {
                if (!item.IsVisible)
                    continue;
                if (item.ItemType != ItemType.Record || item is ListViewEmptyItem)
                {
                    screen.View(item);
                    continue;
                }

                // A console swipe goes left to the end template, unless only a start template is
                // set, in which case it goes right.
                var action = new StandIn.Device.ConsoleAction
                {
                    Tap = item.Tap,
                    DoubleTap = item.DoubleTap,
                    Hold = item.LongPress,
                    Swipe = AllowSwiping ? () => item.Swipe(EndSwipeTemplate != null || StartSwipeTemplate == null ? SwipeDirection.Left : SwipeDirection.Right) : null,
                };
                screen.Block(action, item, () => screen.View(item.Content));
            }
        }

        class NotConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(value is bool b && b);
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(value is bool b && b);
        }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(object removed, object added)
        {
            RemovedItems = removed == null ? new List<object>() : new List<object> { removed };
            AddedItems = added == null ? new List<object>() : new List<object> { added };
        }

        public IList<object> AddedItems { get; }
        public IList<object> RemovedItems { get; }
    }
}

namespace Syncfusion.Maui.ListView.Helpers
{
    public static class ListViewHelper
    {
        public static VisualContainer GetVisualContainer(this SfListView listView) => listView.VisualContainer;

        public static ListViewScrollView GetScrollView(this SfListView listView) => listView.ScrollView;
    }
}

// Stand-in for MAUI's list controls (ListView, CollectionView, TableView) and cells: items realized from their templates, selection and taps as MAUI raises them.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;

namespace Microsoft.Maui.Controls
{
    public abstract partial class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BP.Make<Cell, bool>(nameof(IsEnabled), true);
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Height { get; set; } = -1;
        public IList<MenuItem> ContextActions => contextActions ??= new ElementCollection<MenuItem>(this);
        IList<MenuItem> contextActions;
        public bool HasContextActions => contextActions?.Count > 0;

        public event EventHandler Tapped;
        protected internal virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
    }

    [ContentProperty(nameof(View))]
    public partial class ViewCell : Cell
    {
        View view;
        public View View
        {
            get => view;
            set
            {
                if (view == value) return;
                if (view != null) RemoveLogicalChild(view);
                view = value;
                if (view != null) AddLogicalChild(view);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>Builds and keeps one cell or view per item, rebuilt when the items change.</summary>
    internal sealed class Realizer
    {
        readonly Element owner;
        readonly Func<object, DataTemplate> template;
        readonly Func<object, Element> fallback;
        readonly List<(object Item, Element Content)> realized = new();
        IEnumerable source;
        public Action Changed;

        public Realizer(Element owner, Func<object, DataTemplate> template, Func<object, Element> fallback)
        {
            this.owner = owner; this.template = template; this.fallback = fallback;
        }

        public void SetSource(IEnumerable items)
        {
            if (source is INotifyCollectionChanged o) o.CollectionChanged -= OnCollectionChanged;
            source = items;
            if (source is INotifyCollectionChanged n) n.CollectionChanged += OnCollectionChanged;
            Reset();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { Changed?.Invoke(); }

        public void Reset()
        {
            foreach (var r in realized) if (r.Content.Parent == owner) r.Content.Parent = null;
            realized.Clear();
        }

        /// <summary>The content of an item, made once from the template with the item as binding context.</summary>
        public Element Realize(object item)
        {
            foreach (var r in realized) if (ReferenceEquals(r.Item, item) || (item is ValueType && Equals(r.Item, item))) return r.Content;
            var t = template(item);
            var content = t != null ? t.SelectDataTemplate(item, owner).CreateContent() as Element : null;
            content ??= fallback(item);
            content.BindingContext = item;
            content.Parent = owner;
            realized.Add((item, content));
            return content;
        }

        public static string Text(object item) => item?.ToString() ?? "";
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public enum ListViewSelectionMode { None, Single }
    public enum ListViewCachingStrategy { RetainElement, RecycleElement, RecycleElementAndDataTemplate }

    /// <summary>Evaluates a binding against a source object (group display names).</summary>
    internal sealed class BindingProbe : BindableObject
    {
        static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(BindingProbe), null);
        public static object Evaluate(BindingBase binding, object source)
        {
            var p = new BindingProbe();
            p.SetBinding(ValueProperty, binding);
            p.BindingContext = source;
            return p.GetValue(ValueProperty);
        }
    }

    public partial class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BP.Make<ListView, IEnumerable>(nameof(ItemsSource), changed: (b, o, n) => ((ListView)b).realizer.SetSource((IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BP.Make<ListView, DataTemplate>(nameof(ItemTemplate), changed: (b, o, n) => ((ListView)b).realizer.Reset());
        public static readonly BindableProperty SelectedItemProperty = BP.Make<ListView, object>(nameof(SelectedItem), null, BindingMode.OneWayToSource,
            (b, o, n) => ((ListView)b).ItemSelected?.Invoke(b, new SelectedItemChangedEventArgs(n, ((ListView)b).IndexOf(n))));
        public static readonly BindableProperty SelectionModeProperty = BP.Make<ListView, ListViewSelectionMode>(nameof(SelectionMode), ListViewSelectionMode.Single);
        public static readonly BindableProperty HeaderProperty = BP.Make<ListView, object>(nameof(Header), changed: ContentSlot.Changed);
        public static readonly BindableProperty HeaderTemplateProperty = BP.Make<ListView, DataTemplate>(nameof(HeaderTemplate));
        public static readonly BindableProperty FooterProperty = BP.Make<ListView, object>(nameof(Footer), changed: ContentSlot.Changed);
        public static readonly BindableProperty FooterTemplateProperty = BP.Make<ListView, DataTemplate>(nameof(FooterTemplate));
        public static readonly BindableProperty IsGroupingEnabledProperty = BP.Make<ListView, bool>(nameof(IsGroupingEnabled));
        public static readonly BindableProperty GroupHeaderTemplateProperty = BP.Make<ListView, DataTemplate>(nameof(GroupHeaderTemplate), changed: (b, o, n) => ((ListView)b).groupRealizer.Reset());
        public static readonly BindableProperty HasUnevenRowsProperty = BP.Make<ListView, bool>(nameof(HasUnevenRows));
        public static readonly BindableProperty SeparatorColorProperty = BP.Make<ListView, Color>(nameof(SeparatorColor));
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BP.Make<ListView, bool>(nameof(IsPullToRefreshEnabled));
        public static readonly BindableProperty IsRefreshingProperty = BP.Make<ListView, bool>(nameof(IsRefreshing), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BP.Make<ListView, ICommand>(nameof(RefreshCommand));
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BP.Make<ListView, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility));
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BP.Make<ListView, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility));

        readonly Realizer realizer, groupRealizer;
        BindingBase groupDisplayBinding;

        public ListView() : this(ListViewCachingStrategy.RecycleElement) { }
        public ListView(ListViewCachingStrategy strategy)
        {
            // The strategy is stored but changes nothing here: the Realizer keeps one cell per
            // item whatever the value. MAUI's RecycleElement instead reuses cells for other items
            // as rows scroll.
            CachingStrategy = strategy;
            realizer = new Realizer(this, i => ItemTemplate, i => new ViewCell { View = new Label { Text = Realizer.Text(i) } });
            groupRealizer = new Realizer(this, g => GroupHeaderTemplate, g => new Label { Text = GroupDisplayBinding != null ? BindingProbe.Evaluate(GroupDisplayBinding, g)?.ToString() : Realizer.Text(g) });
            realizer.Changed = () => { realizer.Reset(); groupRealizer.Reset(); };
        }

        public ListViewCachingStrategy CachingStrategy { get; }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public bool IsGroupingEnabled { get => (bool)GetValue(IsGroupingEnabledProperty); set => SetValue(IsGroupingEnabledProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public BindingBase GroupDisplayBinding { get => groupDisplayBinding; set { groupDisplayBinding = value; groupRealizer.Reset(); } }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler Refreshing;

        /// <summary>The header as shown: a view, the header template's content, or its text.</summary>
        public Element HeaderElement => Header as Element ?? (Header != null && HeaderTemplate != null ? Templated(HeaderTemplate, Header) : null);
        public Element FooterElement => Footer as Element ?? (Footer != null && FooterTemplate != null ? Templated(FooterTemplate, Footer) : null);

        Element Templated(DataTemplate t, object context)
        {
            var e = t.SelectDataTemplate(context, this).CreateContent() as Element;
            if (e != null) { e.BindingContext = context; e.Parent = this; }
            return e;
        }

        /// <summary>Groups (null without grouping) with their items, as shown.</summary>
        public IEnumerable<(object Group, IEnumerable Items)> Groups()
        {
            if (ItemsSource == null) yield break;
            if (!IsGroupingEnabled) { yield return (null, ItemsSource); yield break; }
            foreach (var g in ItemsSource) yield return (g, g as IEnumerable ?? Array.Empty<object>());
        }

        public Cell RealizeCell(object item) => realizer.Realize(item) as Cell ?? new ViewCell { View = (View)realizer.Realize(item) };
        public Element RealizeGroupHeader(object group) => groupRealizer.Realize(group);

        int IndexOf(object item)
        {
            int i = 0;
            foreach (var (_, items) in Groups())
                foreach (var x in items) { if (Equals(x, item)) return i; i++; }
            return -1;
        }

        /// <summary>A tap on an item as MAUI raises it: selection (ItemSelected), the cell's Tapped, then ItemTapped.</summary>
        public void NotifyRowTapped(object group, object item)
        {
            if (!IsEnabled) return;
            var index = IndexOf(item);
            if (SelectionMode != ListViewSelectionMode.None) SelectedItem = item;
            RealizeCell(item).OnTapped();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(group, item, index));
        }

        /// <summary>Pull to refresh: IsRefreshing, Refreshing, then RefreshCommand.</summary>
        public void BeginRefresh()
        {
            // This stub refreshes even when IsPullToRefreshEnabled is false. MAUI's
            // ListView.BeginRefresh returns without doing anything when refreshing is not allowed.
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
            BP.Execute(RefreshCommand, null);
        }
    }

    public enum SelectionMode { None, Single, Multiple }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection) { PreviousSelection = previousSelection; CurrentSelection = currentSelection; }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public partial class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BP.Make<ItemsView, IEnumerable>(nameof(ItemsSource), changed: (b, o, n) => ((ItemsView)b).realizer.SetSource((IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = BP.Make<ItemsView, DataTemplate>(nameof(ItemTemplate), changed: (b, o, n) => ((ItemsView)b).realizer.Reset());
        public static readonly BindableProperty EmptyViewProperty = BP.Make<ItemsView, object>(nameof(EmptyView), changed: ContentSlot.Changed);
        public static readonly BindableProperty HeaderProperty = BP.Make<ItemsView, object>(nameof(Header), changed: ContentSlot.Changed);
        public static readonly BindableProperty FooterProperty = BP.Make<ItemsView, object>(nameof(Footer), changed: ContentSlot.Changed);

        readonly Realizer realizer;
        public ItemsView()
        {
            realizer = new Realizer(this, i => ItemTemplate, i => new Label { Text = Realizer.Text(i) });
            realizer.Changed = realizer.Reset;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }

        public Element RealizeItem(object item)
        {
            var e = realizer.Realize(item);
            return e is ViewCell vc ? vc.View : e;
        }
    }

    public partial class SelectableItemsView : ItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BP.Make<SelectableItemsView, SelectionMode>(nameof(SelectionMode));
        public static readonly BindableProperty SelectedItemProperty = BP.Make<SelectableItemsView, object>(nameof(SelectedItem), null, BindingMode.TwoWay,
            (b, o, n) => ((SelectableItemsView)b).SelectionChangedCore(o, n));

        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        /// <summary>
        /// Here this is a plain list, so when a tap in Multiple mode adds or removes an item, no
        /// SelectionChanged is raised. In MAUI, SelectedItems is a bindable property, and changing
        /// it raises SelectionChanged.
        /// </summary>
        public IList<object> SelectedItems { get; set; } = new List<object>();
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void SelectionChangedCore(object old, object now)
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(old == null ? Array.Empty<object>() : new[] { old }, now == null ? Array.Empty<object>() : new[] { now }));
        }

        /// <summary>A tap on an item: selects it when selection is on.</summary>
        public void NotifyItemTapped(object item)
        {
            if (!IsEnabled) return;
            if (SelectionMode == SelectionMode.Single) SelectedItem = item;
            else if (SelectionMode == SelectionMode.Multiple && !SelectedItems.Remove(item)) SelectedItems.Add(item);
        }
    }

    public partial class StructuredItemsView : SelectableItemsView
    {
    }

    public partial class CollectionView : StructuredItemsView
    {
    }

    public enum TableIntent { Menu, Settings, Form, Data }

    public abstract partial class TableSectionBase : BindableObject
    {
        public static readonly BindableProperty TitleProperty = BP.Make<TableSectionBase, string>(nameof(Title));
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    }

    public abstract partial class TableSectionBase<T> : TableSectionBase, IList<T>, INotifyCollectionChanged where T : BindableObject
    {
        readonly System.Collections.ObjectModel.ObservableCollection<T> items = new();
        protected TableSectionBase() { items.CollectionChanged += (s, e) => { foreach (var i in items) SetInheritedBindingContext(i, BindingContext); CollectionChanged?.Invoke(this, e); }; }
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        protected override void OnBindingContextChanged() { base.OnBindingContextChanged(); foreach (var i in items) SetInheritedBindingContext(i, BindingContext); }
        public T this[int index] { get => items[index]; set => items[index] = value; }
        public int Count => items.Count;
        public bool IsReadOnly => false;
        public void Add(T item) => items.Add(item);
        public void Add(IEnumerable<T> many) { foreach (var i in many) items.Add(i); }
        public void Clear() => items.Clear();
        public bool Contains(T item) => items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        public int IndexOf(T item) => items.IndexOf(item);
        public void Insert(int index, T item) => items.Insert(index, item);
        public bool Remove(T item) => items.Remove(item);
        public void RemoveAt(int index) => items.RemoveAt(index);
    }

    public sealed partial class TableSection : TableSectionBase<Cell>
    {
        public TableSection() { }
    }

    public sealed partial class TableRoot : TableSectionBase<TableSection>
    {
        public TableRoot() { }
    }

    [ContentProperty(nameof(Root))]
    public partial class TableView : View
    {
        TableRoot root;
        public static readonly BindableProperty HasUnevenRowsProperty = BP.Make<TableView, bool>(nameof(HasUnevenRows));
        public TableView() { Root = new TableRoot(); }
        public TableRoot Root
        {
            get => root;
            set { root = value; if (root != null) SetInheritedBindingContext(root, BindingContext); Hook(); OnPropertyChanged(); }
        }
        public TableIntent Intent { get; set; }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }

        // Cells get the table as parent, so that their names, resources and binding context come from the page.
        void Hook()
        {
            if (root == null) return;
            void Adopt() { foreach (var s in root) { s.CollectionChanged -= Changed; s.CollectionChanged += Changed; foreach (var c in s) if (c.Parent == null) c.Parent = this; } }
            void Changed(object sender, NotifyCollectionChangedEventArgs e) => Adopt();
            root.CollectionChanged += (s, e) => Adopt();
            Adopt();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (root != null) SetInheritedBindingContext(root, BindingContext);
        }
    }
}

// Stand-in for MAUI's View and layouts (StackLayout, Grid, AbsoluteLayout, ContentView, ScrollView, Border, Frame, RefreshView, BindableLayout): holders of their values, no rendering.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;

namespace Microsoft.Maui
{
    public interface IView { }
    public interface IViewHandler { object PlatformView { get; } }
    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
    public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }
    public enum TextAlignment { Start, Center, End, Justify }
}

namespace Microsoft.Maui.Layouts
{
    [Flags]
    public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = 15 }
}

namespace Microsoft.Maui.Controls
{
    internal static class BP
    {
        public static BindableProperty Make<TDecl, T>(string name, T def = default, BindingMode mode = BindingMode.OneWay, BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(T), typeof(TDecl), def, mode, propertyChanged: changed);

        public static BindableProperty Attached<TDecl, T>(string name, T def = default, BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.CreateAttached(name, typeof(T), typeof(TDecl), def, propertyChanged: changed);

        public static void Execute(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter)) command.Execute(parameter);
        }
    }

    /// <summary>A list whose items are logical children of its owner (they get its binding context).</summary>
    public class ElementCollection<T> : ObservableCollection<T>
    {
        readonly Element owner;
        public ElementCollection(Element owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); if (item is Element e) owner.AddLogicalChild(e); }
        protected override void SetItem(int index, T item) { if (this[index] is Element o) owner.RemoveLogicalChild(o); base.SetItem(index, item); if (item is Element e) owner.AddLogicalChild(e); }
        protected override void RemoveItem(int index) { if (this[index] is Element o) owner.RemoveLogicalChild(o); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var o in this.OfType<Element>().ToList()) owner.RemoveLogicalChild(o); base.ClearItems(); }
    }

    public partial class View : VisualElement, IView
    {
        public static readonly BindableProperty MarginProperty = BP.Make<View, Thickness>(nameof(Margin));
        public static readonly BindableProperty HorizontalOptionsProperty = BP.Make<View, LayoutOptions>(nameof(HorizontalOptions), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BP.Make<View, LayoutOptions>(nameof(VerticalOptions), LayoutOptions.Fill);

        public View() { GestureRecognizers = new ElementCollection<IGestureRecognizer>(this); }

        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; }
        /// <summary>
        /// A plain list: adding an effect neither sets its Element nor attaches it. In MAUI, adding
        /// to Effects attaches the effect to this view.
        /// </summary>
        public IList<Effect> Effects { get; } = new List<Effect>();

        /// <summary>The platform view's handler: none on the console device.</summary>
        public IViewHandler Handler
        {
            get => handler;
            // Nothing here creates a handler, so it stays null unless code sets one. In MAUI the
            // platform creates it when the view is shown, and HandlerChanging is also raised
            // before the change.
            set { handler = value; OnHandlerChanged(); HandlerChanged?.Invoke(this, EventArgs.Empty); }
        }
        IViewHandler handler;
        public event EventHandler HandlerChanged;
        protected virtual void OnHandlerChanged() { }
    }

    public abstract class Effect
    {
        public string ResolveId { get; protected set; }
        public Element Element { get; internal set; }
    }

    public class RoutingEffect : Effect
    {
        /// <summary>
        /// Only the id is stored. MAUI resolves it to a registered platform effect, which never
        /// happens here.
        /// </summary>
        protected RoutingEffect(string effectId) { ResolveId = effectId; }
    }

    [ContentProperty(nameof(Children))]
    public abstract partial class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BP.Make<Layout, Thickness>(nameof(Padding));
        public static readonly BindableProperty IsClippedToBoundsProperty = BP.Make<Layout, bool>(nameof(IsClippedToBounds));

        protected Layout() { Children = new ElementCollection<IView>(this); }

        public IList<IView> Children { get; }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }

        public void Add(IView child) => Children.Add(child);
    }

    public enum StackOrientation { Vertical, Horizontal }

    public abstract partial class StackBase : Layout
    {
        public static readonly BindableProperty SpacingProperty = BP.Make<StackBase, double>(nameof(Spacing));
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public partial class StackLayout : StackBase
    {
        public static readonly BindableProperty OrientationProperty = BP.Make<StackLayout, StackOrientation>(nameof(Orientation));
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    }

    public partial class VerticalStackLayout : StackBase { }
    public partial class HorizontalStackLayout : StackBase { }

    public sealed class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BP.Make<RowDefinition, GridLength>(nameof(Height), GridLength.Star);
        public RowDefinition() { }
        public RowDefinition(GridLength height) { Height = height; }
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BP.Make<ColumnDefinition, GridLength>(nameof(Width), GridLength.Star);
        public ColumnDefinition() { }
        public ColumnDefinition(GridLength width) { Width = width; }
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    public sealed class RowDefinitionCollection : ObservableCollection<RowDefinition>
    {
        public RowDefinitionCollection() { }
    }

    public sealed class ColumnDefinitionCollection : ObservableCollection<ColumnDefinition>
    {
        public ColumnDefinitionCollection() { }
    }

    public partial class Grid : Layout
    {
        public static readonly BindableProperty RowProperty = BP.Attached<Grid, int>("Row");
        public static readonly BindableProperty ColumnProperty = BP.Attached<Grid, int>("Column");
        public static readonly BindableProperty RowSpanProperty = BP.Attached<Grid, int>("RowSpan", 1);
        public static readonly BindableProperty ColumnSpanProperty = BP.Attached<Grid, int>("ColumnSpan", 1);
        public static readonly BindableProperty RowSpacingProperty = BP.Make<Grid, double>(nameof(RowSpacing));
        public static readonly BindableProperty ColumnSpacingProperty = BP.Make<Grid, double>(nameof(ColumnSpacing));
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());

        public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
        public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }
        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

        public static int GetRow(BindableObject b) => (int)b.GetValue(RowProperty);
        public static void SetRow(BindableObject b, int value) => b.SetValue(RowProperty, value);
        public static int GetColumn(BindableObject b) => (int)b.GetValue(ColumnProperty);
        public static void SetColumn(BindableObject b, int value) => b.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject b, int value) => b.SetValue(RowSpanProperty, value);
        public static int GetColumnSpan(BindableObject b) => (int)b.GetValue(ColumnSpanProperty);
        public static void SetColumnSpan(BindableObject b, int value) => b.SetValue(ColumnSpanProperty, value);

        public void Add(IView view, int column, int row = 0)
        {
            if (view is BindableObject b) { SetColumn(b, column); SetRow(b, row); }
            Children.Add(view);
        }

        public void SetRow(IView view, int row) => SetRow((BindableObject)view, row);
    }

    public partial class AbsoluteLayout : Layout
    {
        public static readonly BindableProperty LayoutBoundsProperty = BP.Attached<AbsoluteLayout, Rect>("LayoutBounds");
        public static readonly BindableProperty LayoutFlagsProperty = BP.Attached<AbsoluteLayout, AbsoluteLayoutFlags>("LayoutFlags");
    }

    public partial class TemplatedView : View
    {
        public static readonly BindableProperty PaddingProperty = BP.Make<TemplatedView, Thickness>(nameof(Padding));
        public static readonly BindableProperty IsClippedToBoundsProperty = BP.Make<TemplatedView, bool>(nameof(IsClippedToBounds));
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
    }

    /// <summary>Keeps a single content element as the logical child of its owner.</summary>
    internal static class ContentSlot
    {
        public static void Changed(BindableObject owner, object old, object now)
        {
            var e = (Element)owner;
            if (old is Element o) e.RemoveLogicalChild(o);
            if (now is Element n) e.AddLogicalChild(n);
        }
    }

    [ContentProperty(nameof(Content))]
    public partial class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BP.Make<ContentView, View>(nameof(Content), changed: ContentSlot.Changed);
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public enum ScrollBarVisibility { Default, Always, Never }
    public enum ScrollToPosition { MakeVisible, Start, Center, End }

    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double x, double y) { ScrollX = x; ScrollY = y; }
        public double ScrollX { get; }
        public double ScrollY { get; }
    }

    [ContentProperty(nameof(Content))]
    public partial class ScrollView : View
    {
        public static readonly BindableProperty ContentProperty = BP.Make<ScrollView, View>(nameof(Content), changed: ContentSlot.Changed);
        public static readonly BindableProperty OrientationProperty = BP.Make<ScrollView, ScrollOrientation>(nameof(Orientation));
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BP.Make<ScrollView, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility));
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BP.Make<ScrollView, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility));

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
    }

    [ContentProperty(nameof(Content))]
    public partial class Border : View
    {
        public static readonly BindableProperty ContentProperty = BP.Make<Border, View>(nameof(Content), changed: ContentSlot.Changed);
        public static readonly BindableProperty PaddingProperty = BP.Make<Border, Thickness>(nameof(Padding));
        public static readonly BindableProperty StrokeProperty = BP.Make<Border, Brush>(nameof(Stroke));
        public static readonly BindableProperty StrokeThicknessProperty = BP.Make<Border, double>(nameof(StrokeThickness), 1d);
        public static readonly BindableProperty StrokeShapeProperty = BP.Make<Border, IShape>(nameof(StrokeShape));
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public IShape StrokeShape { get => (IShape)GetValue(StrokeShapeProperty); set => SetValue(StrokeShapeProperty, value); }
    }

    public partial class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BP.Make<Frame, Color>(nameof(BorderColor));
        public static readonly BindableProperty HasShadowProperty = BP.Make<Frame, bool>(nameof(HasShadow), true);
        public static readonly BindableProperty CornerRadiusProperty = BP.Make<Frame, float>(nameof(CornerRadius), -1f);
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    /// <summary>Pull to refresh: IsRefreshing turning true raises Refreshing and runs Command.</summary>
    public partial class RefreshView : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty = BP.Make<RefreshView, bool>(nameof(IsRefreshing), false, BindingMode.TwoWay,
            (b, o, n) => { if ((bool)n) ((RefreshView)b).OnRefreshing(); });
        public static readonly BindableProperty CommandProperty = BP.Make<RefreshView, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BP.Make<RefreshView, object>(nameof(CommandParameter));
        public static readonly BindableProperty RefreshColorProperty = BP.Make<RefreshView, Color>(nameof(RefreshColor));
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color RefreshColor { get => (Color)GetValue(RefreshColorProperty); set => SetValue(RefreshColorProperty, value); }
        public event EventHandler Refreshing;

        void OnRefreshing()
        {
            Refreshing?.Invoke(this, EventArgs.Empty);
            BP.Execute(Command, CommandParameter);
        }
    }

    public partial class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = BP.Make<BoxView, Color>(nameof(Color));
        public static readonly BindableProperty CornerRadiusProperty = BP.Make<BoxView, CornerRadius>(nameof(CornerRadius));
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public partial class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BP.Make<ActivityIndicator, bool>(nameof(IsRunning));
        public static readonly BindableProperty ColorProperty = BP.Make<ActivityIndicator, Color>(nameof(Color));
        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BP.Attached<Layout, IEnumerable>("ItemsSource", changed: (b, o, n) => Rebuild(b, o as INotifyCollectionChanged));
        public static readonly BindableProperty ItemTemplateProperty = BP.Attached<Layout, DataTemplate>("ItemTemplate", changed: (b, o, n) => Rebuild(b, null));
        public static readonly BindableProperty EmptyViewProperty = BP.Attached<Layout, object>("EmptyView", changed: (b, o, n) => Rebuild(b, null));
        static readonly BindableProperty HandlerProperty = BP.Attached<Layout, NotifyCollectionChangedEventHandler>("BindableLayoutHandler");

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
        public static object GetEmptyView(BindableObject b) => b.GetValue(EmptyViewProperty);

        /// <summary>
        /// Any change of source, template, empty view or collection contents clears and recreates
        /// every child. On a collection change MAUI inserts, removes or moves only the affected
        /// children, so here no child view or its state survives a change.
        /// </summary>
        static void Rebuild(BindableObject b, INotifyCollectionChanged oldSource)
        {
            if (b is not Layout layout) return;
            var handler = (NotifyCollectionChangedEventHandler)b.GetValue(HandlerProperty);
            if (handler == null) b.SetValue(HandlerProperty, handler = (s, e) => Rebuild(b, null));
            if (oldSource != null) oldSource.CollectionChanged -= handler;
            var source = GetItemsSource(b);
            if (source is INotifyCollectionChanged ncc) { ncc.CollectionChanged -= handler; ncc.CollectionChanged += handler; }
            layout.Children.Clear();
            if (source == null) return;
            var template = GetItemTemplate(b);
            var any = false;
            foreach (var item in source)
            {
                any = true;
                var content = template?.SelectDataTemplate(item, layout).CreateContent() ?? new Label { Text = item?.ToString() };
                if (content is ViewCell cell) content = cell.View;
                if (content is not View view) continue;
                view.BindingContext = item;
                layout.Children.Add(view);
            }
            if (!any && GetEmptyView(b) is { } empty) layout.Children.Add(empty as View ?? new Label { Text = empty.ToString() });
        }
    }
}

namespace Microsoft.Maui.Controls.Shapes
{
    public interface IShape { }

    public abstract partial class Shape : View, IShape
    {
        public static readonly BindableProperty FillProperty = BP.Make<Shape, Brush>(nameof(Fill));
        public static readonly BindableProperty StrokeProperty = BP.Make<Shape, Brush>(nameof(Stroke));
        public static readonly BindableProperty StrokeThicknessProperty = BP.Make<Shape, double>(nameof(StrokeThickness), 1d);
        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
    }

    public partial class RoundRectangle : Shape
    {
        public static readonly BindableProperty CornerRadiusProperty = BP.Make<RoundRectangle, CornerRadius>(nameof(CornerRadius));
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

}

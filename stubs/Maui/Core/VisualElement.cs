// Stands in for Microsoft.Maui.Controls VisualElement (values only, no rendering) and the Brush it paints with.
namespace Microsoft.Maui.Controls
{
    public partial class VisualElement : Element, IResourcesProvider
    {
        ResourceDictionary _resources;
        Style _implicitStyle;

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d, coerceValue: (b, v) => Math.Clamp((double)v, 0, 1));
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), null);
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MaximumHeightRequestProperty = BindableProperty.Create(nameof(MaximumHeightRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null,
            propertyChanged: (b, o, n) => ((VisualElement)b).StyleChanged((Style)o, (Style)n));
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);
        static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;
        static readonly BindablePropertyKey WidthPropertyKey = BindableProperty.CreateReadOnly(nameof(Width), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty WidthProperty = WidthPropertyKey.BindableProperty;
        static readonly BindablePropertyKey HeightPropertyKey = BindableProperty.CreateReadOnly(nameof(Height), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightProperty = HeightPropertyKey.BindableProperty;

        public VisualElement()
        {
            Triggers = new AttachList<TriggerBase>(t => t.Attach(this), t => t.Detach(this));
            Behaviors = new AttachList<Behavior>(b => b.AttachTo(this), b => b.DetachFrom(this));
        }

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
        public double MaximumHeightRequest { get => (double)GetValue(MaximumHeightRequestProperty); set => SetValue(MaximumHeightRequestProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
        public bool IsFocused => (bool)GetValue(IsFocusedProperty);
        public double Width => (double)GetValue(WidthProperty);
        public double Height => (double)GetValue(HeightProperty);
        public IList<TriggerBase> Triggers { get; }
        public IList<Behavior> Behaviors { get; }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;
        public event EventHandler SizeChanged;
        public event EventHandler Loaded;
        public event EventHandler Unloaded;
        public bool IsLoaded { get; private set; }

        /// <summary>Marks this element and those below it as on screen (or off it), as the device does when a page is shown.</summary>
        public void SendLoaded(bool loaded)
        {
            foreach (var v in Descendants().Prepend(this).OfType<VisualElement>().ToList())
            {
                if (v.IsLoaded == loaded) continue;
                v.IsLoaded = loaded;
                (loaded ? v.Loaded : v.Unloaded)?.Invoke(v, EventArgs.Empty);
            }
        }

        public bool IsResourcesCreated => _resources != null;
        public ResourceDictionary Resources
        {
            get => _resources ??= new ResourceDictionary();
            set { _resources = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Focus is granted at once whenever the element is enabled and visible, and Focused fires
        /// only when IsFocused changes; MAUI instead asks the platform view, which can refuse.
        /// </summary>
        public bool Focus()
        {
            if (!IsEnabled || !IsVisible) return false;
            if (!IsFocused) { SetValue(IsFocusedPropertyKey, true); Focused?.Invoke(this, new FocusEventArgs(this, true)); }
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused) return;
            SetValue(IsFocusedPropertyKey, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        /// <summary>Sets the size the stand-in device gives the element (there is no layout pass).</summary>
        public void Layout(Rect bounds)
        {
            SetValue(WidthPropertyKey, bounds.Width);
            SetValue(HeightPropertyKey, bounds.Height);
            // SizeChanged fires on every call, even when Width and Height are unchanged, while
            // MAUI raises it only when the size actually changes.
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        void StyleChanged(Style old, Style now)
        {
            old?.Unapply(this);
            now?.Apply(this);
        }

        /// <summary>Applies the implicit style (keyed by the type's full name) found up the tree, unless a style is set.</summary>
        internal void ApplyImplicitStyle()
        {
            if (IsSet(StyleProperty) && Style != _implicitStyle) return;
            Style found = null;
            for (var t = GetType(); t != null && t != typeof(BindableObject); t = t.BaseType)
                if (TryFindResource(t.FullName, out var s) && s is Style st && (t == GetType() || st.ApplyToDerivedTypes)) { found = st; break; }
            if (found == _implicitStyle) return;
            _implicitStyle = found;
            Style = found;
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public partial class Brush : Element
    {
        /// <summary>
        /// Default is null in this stub, while MAUI returns a SolidColorBrush whose Color is null.
        /// </summary>
        public static Brush Default => null;
        public static implicit operator Brush(Color color) => new SolidColorBrush(color);
    }

    public partial class SolidColorBrush : Brush
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SolidColorBrush), null);
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) => Color = color;
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public override bool Equals(object obj) => obj is SolidColorBrush b && Equals(b.Color, Color);
        public override int GetHashCode() => Color?.GetHashCode() ?? 0;
    }
}

// Stands in for Microsoft.Maui.Controls BindableObject: property values with styles, triggers, bindings and binding-context inheritance.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Microsoft.Maui.Controls
{
    public abstract partial class BindableObject : INotifyPropertyChanged
    {
        internal sealed class Slot
        {
            public object Value;            // the base value: local, binding, style or inherited
            public bool IsSet, FromStyle, Inherited, HasDefault;
            public object Default;
            public List<(object Key, object Value)> Triggers;
            public BindingExpression Binding;
            public string DynamicKey;
        }

        internal enum Origin { Local, Binding, Style, Inherited }

        readonly Dictionary<BindableProperty, Slot> _slots = new();
        internal object InheritedContext;

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
            propertyChanged: (b, o, n) => b.BindingContextChangedCore());

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;
        internal event Action ContextApplied;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        Slot GetSlot(BindableProperty p, bool create)
        {
            if (!_slots.TryGetValue(p, out var s) && create) _slots[p] = s = new Slot();
            return s;
        }

        object DefaultOf(BindableProperty p, Slot s)
        {
            if (p.DefaultValueCreator == null) return p.DefaultValue;
            s ??= GetSlot(p, true);
            if (!s.HasDefault) { s.Default = p.DefaultValueCreator(this); s.HasDefault = true; }
            return s.Default;
        }

        object Effective(BindableProperty p, Slot s)
            => s?.Triggers is { Count: > 0 } t ? t[^1].Value : s != null && s.IsSet ? s.Value : DefaultOf(p, s);

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            return Effective(property, GetSlot(property, false));
        }

        public bool IsSet(BindableProperty property) => GetSlot(property, false) is { IsSet: true, Inherited: false };

        public void SetValue(BindableProperty property, object value)
        {
            // A null property fails here with NullReferenceException on the read-only check, where
            // MAUI checks for null first and throws ArgumentNullException.
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            SetValueCore(property, value, Origin.Local);
        }

        /// <summary>
        /// A null key gives NullReferenceException in this stub, where MAUI throws
        /// ArgumentNullException. In both, this overload skips the read-only check, since the key
        /// is what allows writing.
        /// </summary>
        public void SetValue(BindablePropertyKey propertyKey, object value) => SetValueCore(propertyKey.BindableProperty, value, Origin.Local);

        internal void SetValueCore(BindableProperty p, object value, Origin origin)
        {
            var s = GetSlot(p, true);
            if (origin == Origin.Local)
            {
                if (s.Binding != null && s.Binding.Mode is BindingMode.OneWay or BindingMode.OneTime) RemoveBinding(p);
                s.DynamicKey = null;
            }
            if (origin == Origin.Style && s.IsSet && !s.FromStyle && !s.Inherited) return;
            if (origin == Origin.Inherited && s.IsSet && !s.Inherited) return;
            if (value == BindableProperty.UnsetValue) { ClearValue(p); return; }
            // As MAUI, a value that cannot be converted to the property's type is not set.
            if (!TypeConversion.TryConvert(value, p.ReturnType, out var v)) return;
            if (p.ValidateValue != null && !p.ValidateValue(this, v)) throw new ArgumentException($"Value {v} is not valid for {p}");
            if (p.CoerceValue != null) v = p.CoerceValue(this, v);
            Change(p, s, () => { s.Value = v; s.IsSet = true; s.FromStyle = origin == Origin.Style; s.Inherited = origin == Origin.Inherited; });
            if (origin != Origin.Binding && s.Binding != null && s.Binding.Mode is BindingMode.TwoWay or BindingMode.OneWayToSource)
                s.Binding.PushBack(Effective(p, s));
        }

        void Change(BindableProperty p, Slot s, Action mutate)
        {
            var old = Effective(p, s);
            var saved = (s.Value, s.IsSet, s.FromStyle, s.Inherited, s.Triggers?.ToList());
            mutate();
            var nw = Effective(p, s);
            if (Equals(old, nw)) return;
            if (p.PropertyChanging != null || PropertyChanging != null)
            {
                var now = (s.Value, s.IsSet, s.FromStyle, s.Inherited, s.Triggers?.ToList());
                (s.Value, s.IsSet, s.FromStyle, s.Inherited, s.Triggers) = saved;
                p.PropertyChanging?.Invoke(this, old, nw);
                OnPropertyChanging(p.PropertyName);
                (s.Value, s.IsSet, s.FromStyle, s.Inherited, s.Triggers) = now;
            }
            OnPropertyChanged(p.PropertyName);
            p.PropertyChanged?.Invoke(this, old, nw);
        }

        public void ClearValue(BindableProperty property)
        {
            // As in SetValue, a null property gives NullReferenceException here rather than the
            // ArgumentNullException that MAUI throws.
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            ClearValueCore(property, false);
        }

        internal void ClearValueCore(BindableProperty p, bool styleOnly)
        {
            var s = GetSlot(p, false);
            if (s == null || !s.IsSet || (styleOnly && !s.FromStyle)) return;
            if (p == BindingContextProperty && InheritedContext != null && !styleOnly)
                Change(p, s, () => { s.Value = InheritedContext; s.Inherited = true; s.FromStyle = false; });
            else Change(p, s, () => { s.Value = null; s.IsSet = false; s.FromStyle = false; });
        }

        // Trigger and visual-state setters: the last one applied wins over every other value until it is taken away.
        internal void ApplyTriggerValue(BindableProperty p, object key, object value)
        {
            var s = GetSlot(p, true);
            if (!TypeConversion.TryConvert(value, p.ReturnType, out value)) return;
            Change(p, s, () => { s.Triggers ??= new(); s.Triggers.RemoveAll(t => t.Key == key); s.Triggers.Add((key, value)); });
        }

        internal void RemoveTriggerValue(BindableProperty p, object key)
        {
            var s = GetSlot(p, false);
            if (s?.Triggers == null) return;
            Change(p, s, () => s.Triggers.RemoveAll(t => t.Key == key));
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            RemoveBinding(targetProperty);
            var s = GetSlot(targetProperty, true);
            s.DynamicKey = null;
            s.Binding = new BindingExpression(binding, this, targetProperty);
            s.Binding.Apply(targetProperty == BindingContextProperty ? InheritedContext : BindingContext);
        }

        public void RemoveBinding(BindableProperty property)
        {
            var s = GetSlot(property, false);
            if (s?.Binding == null) return;
            s.Binding.Unapply();
            s.Binding = null;
        }

        internal void SetDynamicKey(BindableProperty p, string key)
        {
            RemoveBinding(p);
            GetSlot(p, true).DynamicKey = key;
        }

        internal IEnumerable<(BindableProperty, string)> DynamicKeys()
            => _slots.Where(kv => kv.Value.DynamicKey != null).Select(kv => (kv.Key, kv.Value.DynamicKey)).ToList();

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            bindable.InheritedContext = value;
            var s = bindable.GetSlot(BindingContextProperty, true);
            if (s.Binding != null) { s.Binding.Apply(value); return; }
            if (s.IsSet && !s.Inherited) return;
            bindable.SetValueCore(BindingContextProperty, value, Origin.Inherited);
        }

        void BindingContextChangedCore()
        {
            var ctx = BindingContext;
            foreach (var kv in _slots.ToList())
                if (kv.Key != BindingContextProperty) kv.Value.Binding?.Apply(ctx);
            ContextApplied?.Invoke();
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
    }
}

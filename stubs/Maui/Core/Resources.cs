// Stands in for Microsoft.Maui.Controls ResourceDictionary, Style, Setter, triggers, behaviors and the visual state manager.
using System.Collections;
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) => Name = name;
        public string Name { get; }
    }

    public partial class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _inner = new();
        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new ObservableCollection<ResourceDictionary>();
        /// <summary>
        /// Setting Source here only stores the URI and loads nothing, whereas in MAUI setting
        /// Source is how a dictionary brings in the resources it names.
        /// </summary>
        public Uri Source { get; set; }

        public object this[string key]
        {
            get => TryGetValue(key, out var v) ? v : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set => _inner[key] = value;
        }

        public bool TryGetValue(string key, out object value)
        {
            if (_inner.TryGetValue(key, out value)) return true;
            foreach (var d in MergedDictionaries.Reverse())
                if (d.TryGetValue(key, out value)) return true;
            return false;
        }

        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public void Add(string key, object value) => _inner.Add(key, value);
        /// <summary>
        /// An implicit style overwrites any earlier style for the same target type, and a Class set
        /// on the style is ignored. MAUI's ResourceDictionary adds an implicit style with Add,
        /// which throws on a duplicate key, and files a style that has a Class under a style-class
        /// key instead of the type's name.
        /// </summary>
        public void Add(Style style) => _inner[style.TargetType.FullName] = style;
        public void Add(ResourceDictionary mergedResourceDictionary) => MergedDictionaries.Add(mergedResourceDictionary);
        public bool Remove(string key) => _inner.Remove(key);
        public void Clear() => _inner.Clear();
        public int Count => _inner.Count;
        public ICollection<string> Keys => _inner.Keys;
        public ICollection<object> Values => _inner.Values;
        public bool IsReadOnly => false;
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int index) => ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, index);
        /// <summary>
        /// Removes the entry by its key alone, even when the stored value differs from the pair's
        /// value. MAUI removes the pair only when the value matches too.
        /// </summary>
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => _inner.Remove(item.Key);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [ContentProperty(nameof(Value))]
    public partial class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }

        internal void Apply(BindableObject target, bool fromStyle, object triggerKey)
        {
            if (TargetName != null && target is Element e) target = e.FindByName(TargetName) as BindableObject ?? target;
            if (Value is BindingBase b) { target.SetBinding(Property, b); return; }
            if (Value is DynamicResource d && target is Element el) { el.SetDynamicResource(Property, d.Key); return; }
            if (triggerKey != null) target.ApplyTriggerValue(Property, triggerKey, Value);
            else if (TypeConversion.TryConvert(Value, Property.ReturnType, out var v)) target.SetValueCore(Property, v, fromStyle ? BindableObject.Origin.Style : BindableObject.Origin.Local);
        }

        internal void Unapply(BindableObject target, object triggerKey)
        {
            if (TargetName != null && target is Element e) target = e.FindByName(TargetName) as BindableObject ?? target;
            if (triggerKey != null) target.RemoveTriggerValue(Property, triggerKey);
            else if (Value is BindingBase) target.RemoveBinding(Property);
            else target.ClearValueCore(Property, true);
        }
    }

    /// <summary>A resource key to look up live (DynamicResource in XAML).</summary>
    public class DynamicResource
    {
        public DynamicResource(string key) => Key = key;
        public string Key { get; }
    }

    [ContentProperty(nameof(Setters))]
    public sealed partial class Style
    {
        public Style() { }
        public Style(Type targetType) => TargetType = targetType;
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
        public IList<Behavior> Behaviors { get; } = new List<Behavior>();
        public Style BasedOn { get; set; }
        public string BaseResourceKey { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public string Class { get; set; }

        internal void Apply(BindableObject target)
        {
            BasedOn?.Apply(target);
            if (BaseResourceKey != null && target is Element e && e.TryFindResource(BaseResourceKey, out var bs) && bs is Style based) based.Apply(target);
            foreach (var s in Setters) s.Apply(target, true, null);
            foreach (var t in Triggers) t.Attach(target);
            foreach (var b in Behaviors) b.AttachTo(target);
        }

        internal void Unapply(BindableObject target)
        {
            foreach (var t in Triggers) t.Detach(target);
            foreach (var b in Behaviors) b.DetachFrom(target);
            foreach (var s in Setters) s.Unapply(target, null);
            BasedOn?.Unapply(target);
        }
    }

    public abstract partial class TriggerBase : BindableObject
    {
        readonly Dictionary<BindableObject, Action> _detach = new();
        public Type TargetType { get; set; }
        /// <summary>
        /// These are plain lists that can still be changed after the trigger is attached. MAUI
        /// seals a trigger's Setters once it is attached and refuses later changes.
        /// </summary>
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerAction> EnterActions { get; } = new List<TriggerAction>();
        public IList<TriggerAction> ExitActions { get; } = new List<TriggerAction>();

        /// <summary>Starts watching the condition on target; calls back with true/false as it changes.</summary>
        protected abstract Action Watch(BindableObject target, Action<bool> changed);

        internal void Attach(BindableObject target)
        {
            if (_detach.ContainsKey(target)) return;
            var on = false;
            _detach[target] = Watch(target, now =>
            {
                if (now == on) return;
                on = now;
                foreach (var s in Setters) { if (now) s.Apply(target, false, this); else s.Unapply(target, this); }
                foreach (var a in now ? EnterActions : ExitActions) a.DoInvoke(target);
            });
        }

        /// <summary>Watches again after the condition changed (e.g. a binding set after a forward x:Reference resolved).</summary>
        protected void Reattach()
        {
            foreach (var t in _detach.Keys.ToList()) { Detach(t); Attach(t); }
        }

        internal void Detach(BindableObject target)
        {
            if (!_detach.Remove(target, out var stop)) return;
            stop();
            foreach (var s in Setters) s.Unapply(target, this);
        }

        internal static bool Matches(object actual, object expected)
        {
            if (Equals(actual, expected)) return true;
            if (actual == null || expected == null) return false;
            return TypeConversion.TryConvert(expected, actual.GetType(), out var e) && Equals(actual, e);
        }
    }

    public abstract class TriggerAction
    {
        protected internal abstract void Invoke(object sender);
        internal void DoInvoke(object sender) => Invoke(sender);
    }

    [ContentProperty(nameof(Setters))]
    public sealed partial class Trigger : TriggerBase
    {
        public Trigger() { }
        public Trigger(Type targetType) => TargetType = targetType;
        public BindableProperty Property { get; set; }
        public object Value { get; set; }

        protected override Action Watch(BindableObject target, Action<bool> changed)
        {
            System.ComponentModel.PropertyChangedEventHandler h = (s, e) => { if (e.PropertyName == Property.PropertyName) changed(Matches(target.GetValue(Property), Value)); };
            target.PropertyChanged += h;
            changed(Matches(target.GetValue(Property), Value));
            return () => target.PropertyChanged -= h;
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed partial class DataTrigger : TriggerBase
    {
        public DataTrigger() { }
        public DataTrigger(Type targetType) => TargetType = targetType;
        BindingBase _binding;
        public BindingBase Binding { get => _binding; set { _binding = value; Reattach(); } }
        public object Value { get; set; }

        protected override Action Watch(BindableObject target, Action<bool> changed)
        {
            if (Binding == null) return () => { };
            var expr = new BindingExpression(Binding, target, null, v => changed(Matches(v, Value)));
            Action h = () => expr.Apply(target.BindingContext);
            target.ContextApplied += h;
            h();
            return () => { target.ContextApplied -= h; expr.Unapply(); };
        }
    }

    public abstract partial class Behavior : BindableObject
    {
        protected Behavior() : this(typeof(BindableObject)) { }
        internal Behavior(Type associatedType) => AssociatedType = associatedType;
        protected Type AssociatedType { get; }
        /// <summary>
        /// The bindable's type is not checked against AssociatedType here. MAUI throws
        /// InvalidOperationException when the object is not an instance of that type; in this stub,
        /// Behavior&lt;T&gt; fails only at its cast.
        /// </summary>
        internal void AttachTo(BindableObject bindable) => OnAttachedTo(bindable);
        internal void DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);
        protected virtual void OnAttachedTo(BindableObject bindable) { }
        protected virtual void OnDetachingFrom(BindableObject bindable) { }
    }

    public abstract partial class Behavior<T> : Behavior where T : BindableObject
    {
        protected Behavior() : base(typeof(T)) { }
        protected override void OnAttachedTo(BindableObject bindable) { base.OnAttachedTo(bindable); OnAttachedTo((T)bindable); }
        protected override void OnDetachingFrom(BindableObject bindable) { OnDetachingFrom((T)bindable); base.OnDetachingFrom(bindable); }
        protected virtual void OnAttachedTo(T bindable) { }
        protected virtual void OnDetachingFrom(T bindable) { }
    }

    /// <summary>A list that tells its owner of each item added or taken away (Triggers, Behaviors).</summary>
    internal sealed class AttachList<T> : Collection<T>
    {
        readonly Action<T> _added, _removed;
        public AttachList(Action<T> added, Action<T> removed) { _added = added; _removed = removed; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); _added(item); }
        protected override void SetItem(int index, T item) { _removed(this[index]); base.SetItem(index, item); _added(item); }
        protected override void RemoveItem(int index) { var i = this[index]; base.RemoveItem(index); _removed(i); }
        protected override void ClearItems() { var all = this.ToList(); base.ClearItems(); all.ForEach(_removed); }
    }

    public static class VisualStateManager
    {
        public static class CommonStates
        {
            public const string Normal = "Normal", Disabled = "Disabled", Focused = "Focused", Selected = "Selected";
        }

        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement), null,
            defaultValueCreator: b => new VisualStateGroupList());
    }

    public class VisualStateGroupList : List<VisualStateGroup> { }

    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
    }

    [ContentProperty(nameof(Setters))]
    public sealed class VisualState
    {
        public string Name { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public Type TargetType { get; set; }
    }
}

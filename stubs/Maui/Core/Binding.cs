// Stands in for Microsoft.Maui.Controls BindingBase, Binding and IValueConverter, with a plain binding expression that follows each path step.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Maui.Controls
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract partial class BindingBase
    {
        /// <summary>
        /// These are plain auto-properties with no checks. In MAUI, the setters of Mode,
        /// StringFormat, FallbackValue and TargetNullValue throw InvalidOperationException once the
        /// binding has been applied, and Mode also rejects values outside the enum.
        /// </summary>
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }
    }

    public sealed partial class Binding : BindingBase
    {
        public Binding() { }
        /// <summary>
        /// A null or blank path is accepted here, and Parse treats it like "." (the source itself).
        /// MAUI's constructor throws ArgumentNullException for a null path and ArgumentException
        /// for an empty or whitespace path.
        /// </summary>
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source;
        }
        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }
        /// <summary>
        /// Nothing in BindingExpression reads this value, so a TwoWay binding writes back only when
        /// the target property is set. MAUI instead subscribes to the named event on the target and
        /// updates the source when that event fires.
        /// </summary>
        public string UpdateSourceEventName { get; set; }
    }

    /// <summary>A live binding: reads the path from its source, listens on every step, and writes back for TwoWay.</summary>
    internal sealed class BindingExpression
    {
        readonly BindableObject _target;
        readonly BindableProperty _property;
        readonly Action<object> _sink;
        readonly List<Action> _unsubscribe = new();
        object _source;
        bool _applied, _pushing;

        public BindingExpression(BindingBase binding, BindableObject target, BindableProperty property, Action<object> sink = null)
        {
            Binding = binding; _target = target; _property = property; _sink = sink;
        }

        public BindingBase Binding { get; }
        Binding B => (Binding)Binding;
        public BindingMode Mode => Binding.Mode != BindingMode.Default ? Binding.Mode : _property?.DefaultBindingMode ?? BindingMode.OneWay;

        public void Apply(object context)
        {
            Unapply();
            _source = B.Source ?? context;
            _applied = true;
            if (Mode == BindingMode.OneWayToSource) { if (_property != null) PushBack(_target.GetValue(_property)); }
            else Update();
        }

        public void Unapply()
        {
            foreach (var u in _unsubscribe) u();
            _unsubscribe.Clear();
            _applied = false;
        }

        static List<(string Name, string Index)> Parse(string path)
        {
            var steps = new List<(string, string)>();
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == ".") return steps;
            foreach (var raw in path.Trim().Split('.'))
            {
                var part = raw.Trim();
                var i = part.IndexOf('[');
                if (i < 0) { if (part.Length > 0) steps.Add((part, null)); continue; }
                if (i > 0) steps.Add((part.Substring(0, i), null));
                foreach (var ix in part.Substring(i).Split('[', StringSplitOptions.RemoveEmptyEntries))
                    steps.Add((null, ix.TrimEnd(']').Trim()));
            }
            return steps;
        }

        void Update()
        {
            if (!_applied || _pushing) return;
            foreach (var u in _unsubscribe) u();
            _unsubscribe.Clear();
            var subscribe = Mode != BindingMode.OneTime;
            var ok = Walk(subscribe, false, out var value, out _, out _);
            if (!ok) value = Binding.FallbackValue ?? _property?.DefaultValue;
            else
            {
                if (B.Converter != null) value = B.Converter.Convert(value, _property?.ReturnType ?? typeof(object), B.ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == null && Binding.TargetNullValue != null) value = Binding.TargetNullValue;
                else if (Binding.StringFormat != null && (_property == null || _property.ReturnType == typeof(string) || _property.ReturnType == typeof(object)))
                    value = string.Format(CultureInfo.CurrentCulture, Binding.StringFormat, value);
            }
            if (value == BindableProperty.UnsetValue) value = Binding.FallbackValue ?? _property?.DefaultValue;
            if (_sink != null) { _sink(value); return; }
            if (value == null && _property.ReturnType.IsValueType) value = _property.DefaultValue;
            _target.SetValueCore(_property, value, BindableObject.Origin.Binding);
        }

        /// <summary>Follows the path; with toParent stops before the last step and gives the last object and step.</summary>
        bool Walk(bool subscribe, bool toParent, out object value, out object last, out (string Name, string Index) lastStep)
        {
            var steps = Parse(B.Path);
            object cur = _source;
            last = null; lastStep = default;
            value = null;
            var n = toParent ? steps.Count - 1 : steps.Count;
            if (toParent && steps.Count == 0) return false;
            for (var i = 0; i < n; i++)
            {
                if (cur == null) return false;
                if (subscribe) Subscribe(cur, steps[i]);
                if (!TryGet(cur, steps[i], out cur)) return false;
            }
            if (toParent)
            {
                if (cur == null) return false;
                last = cur; lastStep = steps[^1];
            }
            value = cur;
            return true;
        }

        void Subscribe(object obj, (string Name, string Index) step)
        {
            if (obj is INotifyPropertyChanged npc)
            {
                PropertyChangedEventHandler h = (s, e) =>
                {
                    var name = e.PropertyName;
                    if (string.IsNullOrEmpty(name) || name == step.Name || (step.Name == null && (name == "Item[]" || name == "Item" || name == "Count")))
                        Update();
                };
                npc.PropertyChanged += h;
                _unsubscribe.Add(() => npc.PropertyChanged -= h);
            }
            if (step.Name == null && obj is INotifyCollectionChanged ncc)
            {
                NotifyCollectionChangedEventHandler h = (s, e) => Update();
                ncc.CollectionChanged += h;
                _unsubscribe.Add(() => ncc.CollectionChanged -= h);
            }
        }

        internal static PropertyInfo FindProperty(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static PropertyInfo FindIndexer(Type t, out Type keyType)
        {
            keyType = null;
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var ps = p.GetIndexParameters();
                if (ps.Length == 1) { keyType = ps[0].ParameterType; return p; }
            }
            return null;
        }

        static bool TryGet(object obj, (string Name, string Index) step, out object value)
        {
            value = null;
            if (step.Name != null)
            {
                var p = FindProperty(obj.GetType(), step.Name);
                if (p != null && p.CanRead) { value = p.GetValue(obj); return true; }
                if (obj is BindableObject bo && BindableProperty.Find(obj.GetType(), step.Name) is { } bp) { value = bo.GetValue(bp); return true; }
                return false;
            }
            if (obj is IList list && int.TryParse(step.Index, out var i))
            {
                if (i < 0 || i >= list.Count) return false;
                value = list[i]; return true;
            }
            var ix = FindIndexer(obj.GetType(), out var kt);
            if (ix == null || !TypeConversion.TryConvert(step.Index, kt, out var key)) return false;
            try { value = ix.GetValue(obj, new[] { key }); return true; }
            catch (TargetInvocationException) { return false; }
        }

        public void PushBack(object targetValue)
        {
            if (!_applied || _pushing || Mode is not (BindingMode.TwoWay or BindingMode.OneWayToSource)) return;
            if (!Walk(false, true, out _, out var obj, out var step)) return;
            _pushing = true;
            try
            {
                var value = targetValue;
                if (step.Name != null)
                {
                    var p = FindProperty(obj.GetType(), step.Name);
                    if (B.Converter != null) value = B.Converter.ConvertBack(value, p?.PropertyType ?? typeof(object), B.ConverterParameter, CultureInfo.CurrentUICulture);
                    if (p != null && p.CanWrite && p.SetMethod.IsPublic) { if (TypeConversion.TryConvert(value, p.PropertyType, out var v)) p.SetValue(obj, v); }
                    else if (obj is BindableObject bo && BindableProperty.Find(obj.GetType(), step.Name) is { IsReadOnly: false } bp) bo.SetValue(bp, value);
                }
                else if (obj is IList list && int.TryParse(step.Index, out var i) && i >= 0 && i < list.Count) list[i] = value;
                else if (FindIndexer(obj.GetType(), out var kt) is { CanWrite: true } ix && TypeConversion.TryConvert(step.Index, kt, out var key)
                    && TypeConversion.TryConvert(value, ix.PropertyType, out var v2)) ix.SetValue(obj, v2, new[] { key });
            }
            finally { _pushing = false; }
        }
    }
}

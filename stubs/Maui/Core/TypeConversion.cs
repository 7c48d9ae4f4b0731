// Stands in for MAUI's type converters: turns binding results and XAML strings into the target property's type.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Maui.Controls
{
    public static class TypeConversion
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Font sizes by name, as an Android phone gives them.</summary>
        public static readonly Dictionary<string, double> NamedSizes = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Default"] = 14, ["Micro"] = 10, ["Small"] = 14, ["Medium"] = 17, ["Large"] = 22, ["Body"] = 16, ["Header"] = 14,
            ["Title"] = 24, ["Subtitle"] = 16, ["Caption"] = 12,
        };

        public static bool TryConvert(object value, Type target, out object result)
        {
            result = value;
            if (target == null || target == typeof(object)) return true;
            if (value == null) return !target.IsValueType || Nullable.GetUnderlyingType(target) != null;
            if (target.IsInstanceOfType(value)) return true;
            target = Nullable.GetUnderlyingType(target) ?? target;
            if (target.IsInstanceOfType(value)) return true;
            try
            {
                if (target == typeof(string)) { result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString(); return true; }
                if (value is string s) return FromString(s.Trim(), target, out result);
                if (Implicit(value, target, out result)) return true;
                if (target == typeof(Brush) && value is Color c) { result = new SolidColorBrush(c); return true; }
                if (target.IsEnum && (value is IConvertible) && !(value is string)) { result = Enum.ToObject(target, value); return true; }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target)) { result = System.Convert.ChangeType(value, target, CultureInfo.CurrentCulture); return true; }
                var tc = TypeDescriptor.GetConverter(target);
                if (tc.CanConvertFrom(value.GetType())) { result = tc.ConvertFrom(null, Inv, value); return true; }
            }
            catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException or ArgumentException or NotSupportedException) { }
            result = null;
            return false;
        }

        static bool Implicit(object value, Type target, out object result)
        {
            result = null;
            foreach (var t in new[] { target, value.GetType() })
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == target && m.GetParameters() is { Length: 1 } ps && ps[0].ParameterType.IsInstanceOfType(value))
                    { result = m.Invoke(null, new[] { value }); return true; }
            if (value is double or int && target != typeof(double) && target.GetMethod("op_Implicit", new[] { typeof(double) }) is { } md && md.ReturnType == target)
            { result = md.Invoke(null, new object[] { System.Convert.ToDouble(value) }); return true; }
            return false;
        }

        static double[] Numbers(string s) => s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => double.Parse(p, Inv)).ToArray();

        public static GridLength ParseGridLength(string s)
        {
            s = s.Trim();
            if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
            if (s.EndsWith("*")) return new GridLength(s.Length == 1 ? 1 : double.Parse(s.TrimEnd('*'), Inv), GridUnitType.Star);
            return new GridLength(double.Parse(s, Inv));
        }

        static bool FromString(string s, Type target, out object result)
        {
            result = null;
            if (target == typeof(bool)) { result = bool.Parse(s); return true; }
            if (target == typeof(double) || target == typeof(float))
            {
                // A named size gives the same fixed number for every element. MAUI's font size
                // converter instead asks the platform for the named size of the element's type.
                double d = NamedSizes.TryGetValue(s, out var n) ? n : double.Parse(s, NumberStyles.Float, Inv);
                result = target == typeof(float) ? (float)d : d; return true;
            }
            if (target.IsEnum) { result = Enum.Parse(target, s.Replace('|', ','), true); return true; }
            if (target.IsPrimitive || target == typeof(decimal)) { result = System.Convert.ChangeType(s, target, Inv); return true; }
            if (target == typeof(Thickness))
            {
                var v = Numbers(s);
                result = v.Length switch { 1 => new Thickness(v[0]), 2 => new Thickness(v[0], v[1]), 4 => new Thickness(v[0], v[1], v[2], v[3]), _ => throw new FormatException($"\"{s}\" is no Thickness") };
                return true;
            }
            if (target == typeof(CornerRadius))
            {
                var v = Numbers(s);
                result = v.Length switch { 1 => new CornerRadius(v[0]), 4 => new CornerRadius(v[0], v[1], v[2], v[3]), _ => throw new FormatException($"\"{s}\" is no CornerRadius") };
                return true;
            }
            if (target == typeof(GridLength)) { result = ParseGridLength(s); return true; }
            if (target == typeof(TimeSpan)) { result = TimeSpan.Parse(s, Inv); return true; }
            if (target == typeof(DateTime)) { result = DateTime.Parse(s, Inv); return true; }
            if (target == typeof(Uri)) { result = new Uri(s, UriKind.RelativeOrAbsolute); return true; }
            if (target == typeof(Color)) return ParseColor(s, out result);
            // Only a single colour becomes a brush here. MAUI's brush converter also reads linear
            // and radial gradient text.
            if (target == typeof(Brush) || target == typeof(SolidColorBrush))
            {
                if (!ParseColor(s, out var c)) return false;
                result = new SolidColorBrush((Color)c); return true;
            }
            // Named values: LayoutOptions.Center, Keyboard.Numeric, ...
            var named = target.GetField(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) ?? target.GetProperty(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            if (named != null && target.IsInstanceOfType(named)) { result = named; return true; }
            if (Implicit(s, target, out result)) return true;
            // Definition lists such as "*,Auto,2*": a collection of items built from a GridLength each.
            var item = target.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))?.GetGenericArguments()[0];
            if (item?.GetConstructor(new[] { typeof(GridLength) }) is { } ctor && target.GetConstructor(Type.EmptyTypes) != null)
            {
                var list = Activator.CreateInstance(target);
                var add = target.GetMethod("Add", new[] { item });
                foreach (var p in s.Split(',')) add.Invoke(list, new[] { ctor.Invoke(new object[] { ParseGridLength(p) }) });
                result = list; return true;
            }
            var tc = TypeDescriptor.GetConverter(target);
            if (tc.CanConvertFrom(typeof(string))) { result = tc.ConvertFromString(null, Inv, s); return true; }
            return false;
        }

        static bool ParseColor(string s, out object result)
        {
            result = null;
            if (s.StartsWith("#") || s.Length > 0 && char.IsLetter(s[0]))
            {
                if (!Color.TryParse(s, out var c)) return false;
                result = c; return true;
            }
            return false;
        }
    }
}

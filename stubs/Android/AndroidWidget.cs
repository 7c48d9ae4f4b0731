// Stands in for the Android text widgets and keyboard service the chat control's Android editor calls (Android.Widget, Android.Views, AndroidX.AppCompat, InputMethodManager):
// plain objects; on the console device no view has a native widget, so these are only reached when a native view exists.
using System;

namespace Android.OS
{
    public interface IBinder { }
}

namespace Android.Graphics
{
    public partial struct Color
    {
        public Color(int argb) { ToArgb = argb; }
        public int ToArgb { get; }
        public static Color Transparent => new Color(0);
    }
}

namespace Android.Content.Res
{
    public partial class ColorStateList
    {
        public int DefaultColor { get; private set; }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList { DefaultColor = color.ToArgb };
    }
}

namespace Android.Content
{
    public partial class Context
    {
        public const string InputMethodService = "input_method";

        /// <summary>
        /// Each call builds a new InputMethodManager and any other service name gives null, whereas
        /// an Android context returns the running system service it is asked for.
        /// </summary>
        public virtual object GetSystemService(string name) =>
            name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager() : null;
    }
}

namespace Android.Views
{
    public partial class View
    {
        public Android.OS.IBinder WindowToken { get; set; }
        public Android.Content.Context Context { get; set; }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { ImeNull = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }

    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public partial class InputMethodManager
    {
        public bool IsSoftInputShown { get; private set; }

        /// <summary>
        /// The window token and flags are ignored, so the keyboard is marked hidden whatever window
        /// is passed.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            var shown = IsSoftInputShown;
            IsSoftInputShown = false;
            return shown;
        }
    }
}

namespace Android.App
{
    public partial class Activity : Android.Content.Context
    {
        public Android.Views.View CurrentFocus { get; set; }
    }

    public partial class ActionBar { }
}

namespace Android.Text
{
    public enum InputTypes { Null = 0, ClassText = 1, TextFlagMultiLine = 131072 }
}

namespace Android.Widget
{
    public partial class TextView : Android.Views.View
    {
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>
        /// Empty in this stub, whereas Android's SetSingleLine also limits the view to one line and
        /// changes its input type.
        /// </summary>
        public void SetSingleLine(bool singleLine) { }

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        public class EditorActionEventArgs : EventArgs
        {
        }
    }

    public partial class EditText : TextView { }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class AppCompatEditText : Android.Widget.EditText
    {
        public Android.Content.Res.ColorStateList BackgroundTintList { get; set; }
    }
}

namespace Microsoft.Maui.Platform
{
    public static partial class ContextExtensions
    {
        public static Android.App.Activity GetActivity(this Android.Content.Context context) => context as Android.App.Activity;
    }
}

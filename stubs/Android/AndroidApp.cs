// Stands in for the Android platform classes the Android files call (Android.App, Android.Content, Android.OS, Android.Runtime): plain objects on the console device.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}

namespace Android.OS
{
    public partial class Bundle
    {
        readonly Dictionary<string, object> values = new();
        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
    }
}

namespace Android.Content
{
    public partial class Context { }

    public partial class Intent
    {
        public Intent() { }
        public Intent(string action) { Action = action; }
        public string Action { get; set; }
        public Android.OS.Bundle Extras { get; } = new();
        public Intent PutExtra(string name, string value) { Extras.PutString(name, value); return this; }
        public string GetStringExtra(string name) => Extras.GetString(name);

        // What the system does for this intent when an activity starts it for a result (e.g. an account picker); null: nothing answers it.
        internal Func<Task<(Android.App.Result, Intent)>> Handler { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800, Density = 0x1000 }
}

namespace Android.Media
{
    // The namespace exists for the files that import it.
    internal static class MediaNamespace { }
}

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public partial class Application : Android.Content.Context
    {
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public virtual void OnCreate() { }
    }

    public partial class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) { }

        /// <summary>The system answers the intent (e.g. asks on the console), then the result comes back to OnActivityResult.</summary>
        public virtual async void StartActivityForResult(Android.Content.Intent intent, int requestCode)
        {
            var (result, data) = intent?.Handler != null ? await intent.Handler() : (Result.Canceled, null);
            OnActivityResult(requestCode, result, data);
        }
    }
}

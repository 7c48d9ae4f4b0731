// Stand-in for MAUI Essentials (AppInfo, DeviceInfo, Connectivity, MainThread, Dispatcher, Browser, Launcher, Share) on the console device.
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using StandIn.Device;

namespace Microsoft.Maui.ApplicationModel
{
    public enum AppTheme { Unspecified, Light, Dark }

    public interface IAppInfo
    {
        string PackageName { get; }
        string Name { get; }
        string VersionString { get; }
        Version Version { get; }
        string BuildString { get; }
        AppTheme RequestedTheme { get; }
    }

    public class AppInfoImplementation : IAppInfo
    {
        static AssemblyName App => (Assembly.GetEntryAssembly() ?? typeof(AppInfoImplementation).Assembly).GetName();
        public string PackageName => "com.elvotor.raldevex";
        public string Name => "ElvoTor";
        public Version Version => App.Version ?? new Version(1, 0);
        public string VersionString => Version.ToString(2);
        public string BuildString => Math.Max(Version.Build, 1).ToString();
        public AppTheme RequestedTheme => AppTheme.Light;
    }

    public static class AppInfo
    {
        public static IAppInfo Current { get; } = new AppInfoImplementation();
        public static string PackageName => Current.PackageName;
        public static string Name => Current.Name;
        public static string VersionString => Current.VersionString;
        public static Version Version => Current.Version;
        public static string BuildString => Current.BuildString;
        public static AppTheme RequestedTheme => Current.RequestedTheme;
    }

    /// <summary>Runs work on the device's UI loop.</summary>
    public static class MainThread
    {
        public static bool IsMainThread => UiLoop.Main.IsLoopThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else UiLoop.Main.Post(_ => action(), null);
        }

        public static Task InvokeOnMainThreadAsync(Action action) =>
            InvokeOnMainThreadAsync(() => { action(); return true; });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            if (IsMainThread) { try { return Task.FromResult(func()); } catch (Exception e) { return Task.FromException<T>(e); } }
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            UiLoop.Main.Post(_ => { try { tcs.SetResult(func()); } catch (Exception e) { tcs.SetException(e); } }, null);
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => InvokeOnMainThreadAsync<Task>(funcTask).Unwrap();
        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => InvokeOnMainThreadAsync<Task<T>>(funcTask).Unwrap();

        public static Task<SynchronizationContext> GetMainThreadSynchronizationContextAsync() => Task.FromResult<SynchronizationContext>(UiLoop.Main);
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
    }

    /// <summary>Opening a page is reported on the console as "[browser] URL".</summary>
    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri) => OpenAsync(new Uri(uri));
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri));
        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode) => OpenAsync(uri);
        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => OpenAsync(uri);
        public static Task<bool> OpenAsync(Uri uri)
        {
            DeviceLog.Report("[browser] " + uri);
            return Task.FromResult(true);
        }
    }

    public static class Launcher
    {
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(true);
        public static Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        public static Task<bool> OpenAsync(string uri) => OpenAsync(new Uri(uri));
        public static Task<bool> OpenAsync(Uri uri)
        {
            DeviceLog.Report("[launcher] " + uri);
            return Task.FromResult(true);
        }
    }
}

namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
    public class ShareTextRequest
    {
        public ShareTextRequest() { }
        public ShareTextRequest(string text) { Text = text; }
        public ShareTextRequest(string text, string title) { Text = text; Title = title; }
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    /// <summary>Sharing is reported on the console as "[share] title: text uri".</summary>
    public static class Share
    {
        public static Task RequestAsync(string text) => RequestAsync(new ShareTextRequest(text));
        public static Task RequestAsync(string text, string title) => RequestAsync(new ShareTextRequest(text, title));
        public static Task RequestAsync(ShareTextRequest request)
        {
            DeviceLog.Report(("[share] " + (string.IsNullOrEmpty(request.Title) ? "" : request.Title + ": ") + request.Text + " " + request.Uri).TrimEnd());
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Maui.ApplicationModel.Communication
{
    // The namespace exists for the files that import it.
    internal static class CommunicationNamespace { }
}

namespace Microsoft.Maui.Devices
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;
        DevicePlatform(string name) { this.name = name; }
        public static DevicePlatform Create(string platform) => new DevicePlatform(platform);
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform MacCatalyst { get; } = new DevicePlatform("MacCatalyst");
        public static DevicePlatform macOS { get; } = new DevicePlatform("macOS");
        public static DevicePlatform tvOS { get; } = new DevicePlatform("tvOS");
        public static DevicePlatform WinUI { get; } = new DevicePlatform("WinUI");
        public static DevicePlatform Tizen { get; } = new DevicePlatform("Tizen");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");
        public bool Equals(DevicePlatform other) => string.Equals(name, other.name);
        public override bool Equals(object obj) => obj is DevicePlatform p && Equals(p);
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public override string ToString() => name ?? "";
        public static bool operator ==(DevicePlatform a, DevicePlatform b) => a.Equals(b);
        public static bool operator !=(DevicePlatform a, DevicePlatform b) => !a.Equals(b);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string name;
        DeviceIdiom(string name) { this.name = name; }
        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");
        public static DeviceIdiom TV { get; } = new DeviceIdiom("TV");
        public static DeviceIdiom Watch { get; } = new DeviceIdiom("Watch");
        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");
        public bool Equals(DeviceIdiom other) => string.Equals(name, other.name);
        public override bool Equals(object obj) => obj is DeviceIdiom p && Equals(p);
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public override string ToString() => name ?? "";
        public static bool operator ==(DeviceIdiom a, DeviceIdiom b) => a.Equals(b);
        public static bool operator !=(DeviceIdiom a, DeviceIdiom b) => !a.Equals(b);
    }

    public enum DeviceType { Unknown, Physical, Virtual }

    public interface IDeviceInfo
    {
        DevicePlatform Platform { get; }
        DeviceIdiom Idiom { get; }
        DeviceType DeviceType { get; }
        string Model { get; }
        string Manufacturer { get; }
        string Name { get; }
        string VersionString { get; }
        Version Version { get; }
    }

    /// <summary>The stand-in device is an Android phone.</summary>
    public class DeviceInfoImplementation : IDeviceInfo
    {
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
        public string Model => "Console";
        public string Manufacturer => "RaldeVex";
        public string Name => "Console device";
        public string VersionString => "14";
        public Version Version => new Version(14, 0);
    }

    public static class DeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
        public static DevicePlatform Platform => Current.Platform;
        public static DeviceIdiom Idiom => Current.Idiom;
        public static DeviceType DeviceType => Current.DeviceType;
        public static string Model => Current.Model;
        public static string Manufacturer => Current.Manufacturer;
        public static string Name => Current.Name;
        public static string VersionString => Current.VersionString;
        public static Version Version => Current.Version;
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }
    public enum ConnectionProfile { Unknown, Bluetooth, Cellular, Ethernet, WiFi }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, System.Collections.Generic.IEnumerable<ConnectionProfile> profiles) { NetworkAccess = access; ConnectionProfiles = profiles; }
        public NetworkAccess NetworkAccess { get; }
        public System.Collections.Generic.IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
        System.Collections.Generic.IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    /// <summary>Internet, unless RALDEVEX_OFFLINE=1 turns the stand-in network off.</summary>
    public class ConnectivityImplementation : IConnectivity
    {
        public static bool Offline => Environment.GetEnvironmentVariable("RALDEVEX_OFFLINE") == "1";
        public NetworkAccess NetworkAccess => Offline ? NetworkAccess.None : NetworkAccess.Internet;
        public System.Collections.Generic.IEnumerable<ConnectionProfile> ConnectionProfiles =>
            Offline ? Array.Empty<ConnectionProfile>() : new[] { ConnectionProfile.WiFi };
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public static class Connectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
        public static NetworkAccess NetworkAccess => Current.NetworkAccess;
        public static System.Collections.Generic.IEnumerable<ConnectionProfile> ConnectionProfiles => Current.ConnectionProfiles;
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add => Current.ConnectivityChanged += value;
            remove => Current.ConnectivityChanged -= value;
        }
    }
}

namespace Microsoft.Maui.Dispatching
{
    public interface IDispatcherTimer
    {
        TimeSpan Interval { get; set; }
        bool IsRepeating { get; set; }
        bool IsRunning { get; }
        event EventHandler Tick;
        void Start();
        void Stop();
    }

    public interface IDispatcher
    {
        bool IsDispatchRequired { get; }
        bool Dispatch(Action action);
        bool DispatchDelayed(TimeSpan delay, Action action);
        IDispatcherTimer CreateTimer();
    }

    /// <summary>The dispatcher of the device's UI loop.</summary>
    public class Dispatcher : IDispatcher
    {
        static readonly Dispatcher Loop = new Dispatcher();
        public static IDispatcher GetForCurrentThread() => Loop;

        public bool IsDispatchRequired => !UiLoop.Main.IsLoopThread;

        public bool Dispatch(Action action)
        {
            UiLoop.Main.Post(_ => action(), null);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            UiLoop.Main.OperationStarted();
            Task.Delay(delay).ContinueWith(_ => UiLoop.Main.Post(__ => { try { action(); } finally { UiLoop.Main.OperationCompleted(); } }, null));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new Timer();

        class Timer : IDispatcherTimer
        {
            int generation;
            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning { get; private set; }
            public event EventHandler Tick;

            public void Start()
            {
                if (IsRunning) return;
                IsRunning = true;
                Schedule(++generation);
            }

            public void Stop() { IsRunning = false; generation++; }

            void Schedule(int gen) => Task.Delay(Interval).ContinueWith(_ => UiLoop.Main.Post(__ =>
            {
                if (!IsRunning || gen != generation) return;
                Tick?.Invoke(this, EventArgs.Empty);
                if (IsRepeating && IsRunning && gen == generation) Schedule(gen); else IsRunning = false;
            }, null));
        }
    }

    public static class DispatcherExtensions
    {
        public static Task DispatchAsync(this IDispatcher dispatcher, Action action) => dispatcher.DispatchAsync(() => { action(); return true; });

        public static Task<T> DispatchAsync<T>(this IDispatcher dispatcher, Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            dispatcher.Dispatch(() => { try { tcs.SetResult(func()); } catch (Exception e) { tcs.SetException(e); } });
            return tcs.Task;
        }

        public static Task DispatchAsync(this IDispatcher dispatcher, Func<Task> funcTask) => dispatcher.DispatchAsync<Task>(funcTask).Unwrap();
        public static Task<T> DispatchAsync<T>(this IDispatcher dispatcher, Func<Task<T>> funcTask) => dispatcher.DispatchAsync<Task<T>>(funcTask).Unwrap();

        public static void StartTimer(this IDispatcher dispatcher, TimeSpan interval, Func<bool> callback)
        {
            var timer = dispatcher.CreateTimer();
            timer.Interval = interval;
            timer.IsRepeating = true;
            timer.Tick += (s, e) => { if (!callback()) timer.Stop(); };
            timer.Start();
        }
    }
}

namespace Microsoft.Maui.Devices
{
    public enum DisplayOrientation { Unknown, Portrait, Landscape }
    public enum DisplayRotation { Unknown, Rotation0, Rotation90, Rotation180, Rotation270 }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation, float rate = 60)
        { Width = width; Height = height; Density = density; Orientation = orientation; Rotation = rotation; RefreshRate = rate; }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
        public float RefreshRate { get; }
    }

    public interface IDeviceDisplay
    {
        bool KeepScreenOn { get; set; }
        DisplayInfo MainDisplayInfo { get; }
        event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo info) { DisplayInfo = info; }
        public DisplayInfo DisplayInfo { get; }
    }

    /// <summary>The stand-in phone's screen: 1080 x 2400 pixels at density 2.625 (about 411 x 914 units), portrait.</summary>
    public class DeviceDisplayImplementation : IDeviceDisplay
    {
        public bool KeepScreenOn { get; set; }
        public DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2400, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;
    }

    public static class DeviceDisplay
    {
        public static IDeviceDisplay Current { get; } = new DeviceDisplayImplementation();
        public static DisplayInfo MainDisplayInfo => Current.MainDisplayInfo;
        public static bool KeepScreenOn { get => Current.KeepScreenOn; set => Current.KeepScreenOn = value; }
        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged
        {
            add => Current.MainDisplayInfoChanged += value;
            remove => Current.MainDisplayInfoChanged -= value;
        }
    }
}

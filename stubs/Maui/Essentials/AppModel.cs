// Stand-in for MAUI Essentials (AppInfo, DeviceInfo, Connectivity, MainThread, Dispatcher, Browser, Launcher, Share) on the console device.
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using StandIn.Device;

namespace Microsoft.Maui.ApplicationModel
{
    /// <summary>
    /// Imitates MAUI Essentials on a console device with fixed values: always Android, one portrait
    /// 1080 x 2400 display, the entry assembly's version, and network access switched off only by
    /// an environment variable; browser, launcher and share calls just write a line to DeviceLog
    /// and report success without opening anything.
    /// </summary>
    public enum AppTheme { Unspecified, Light, Dark }

    public interface IAppInfo
    {
        string PackageName { get; }
        string Name { get; }
        string VersionString { get; }
        Version Version { get; }
    }

    public class AppInfoImplementation : IAppInfo
    {
        static AssemblyName App => (Assembly.GetEntryAssembly() ?? typeof(AppInfoImplementation).Assembly).GetName();
        public string PackageName => "com.elvotor.raldevex";
        public string Name => "ElvoTor";
        public Version Version => App.Version ?? new Version(1, 0);
        public string VersionString => Version.ToString(2);
    }

    public static class AppInfo
    {
        public static IAppInfo Current { get; } = new AppInfoImplementation();
        public static string Name => Current.Name;
    }

    /// <summary>Runs work on the device's UI loop.</summary>
    public static class MainThread
    {
        /// <summary>
        /// Before the loop is attached, every thread counts as the main thread, because
        /// IsLoopThread is true while no loop thread is set, so actions then run at once on the
        /// caller.
        /// </summary>
        public static bool IsMainThread => UiLoop.Main.IsLoopThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else UiLoop.Main.Post(_ => action(), null);
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            var result = new TaskCompletionSource<T>();
            BeginInvokeOnMainThread(() =>
            {
                try { result.SetResult(func()); }
                catch (Exception e) { result.SetException(e); }
            });
            return result.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => InvokeOnMainThreadAsync<Task>(funcTask).Unwrap();
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    /// <summary>Opening a page is reported on the console as "[browser] URL".</summary>
    public static class Browser
    {
        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode) => OpenAsync(uri);
        public static Task<bool> OpenAsync(Uri uri)
        {
            DeviceLog.Report("[browser] " + uri);
            return Task.FromResult(true);
        }
    }

    public static class Launcher
    {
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
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    /// <summary>Sharing is reported on the console as "[share] title: text uri".</summary>
    public static class Share
    {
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
    public readonly record struct DevicePlatform(string Name)
    {
        public static DevicePlatform Create(string platform) => new(platform);
        public static DevicePlatform Android { get; } = new("Android");
        public static DevicePlatform iOS { get; } = new("iOS");
        public static DevicePlatform MacCatalyst { get; } = new("MacCatalyst");
        public static DevicePlatform WinUI { get; } = new("WinUI");
        public override string ToString() => Name ?? "";
    }

    public interface IDeviceInfo
    {
        DevicePlatform Platform { get; }
    }

    /// <summary>The stand-in device is an Android phone.</summary>
    public class DeviceInfoImplementation : IDeviceInfo
    {
        public DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class DeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
        public static DevicePlatform Platform => Current.Platform;
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }
    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
    }

    /// <summary>Internet, unless RALDEVEX_OFFLINE=1 turns the stand-in network off.</summary>
    public class ConnectivityImplementation : IConnectivity
    {
        public static bool Offline => Environment.GetEnvironmentVariable("RALDEVEX_OFFLINE") == "1";
        public NetworkAccess NetworkAccess => Offline ? NetworkAccess.None : NetworkAccess.Internet;
    }

    public static class Connectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
        public static NetworkAccess NetworkAccess => Current.NetworkAccess;
    }
}

namespace Microsoft.Maui.Dispatching
{
    public interface IDispatcher
    {
        bool Dispatch(Action action);
    }

    /// <summary>The dispatcher of the device's UI loop.</summary>
    public class Dispatcher : IDispatcher
    {
        static readonly Dispatcher Loop = new Dispatcher();
        /// <summary>
        /// Every thread gets the loop's single dispatcher, unlike MAUI, which gives null on a
        /// thread that has no dispatcher.
        /// </summary>
        public static IDispatcher GetForCurrentThread() => Loop;

        public bool Dispatch(Action action)
        {
            UiLoop.Main.Post(_ => action(), null);
            return true;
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
        DisplayInfo MainDisplayInfo { get; }
    }

    /// <summary>The stand-in phone's screen: 1080 x 2400 pixels at density 2.625 (about 411 x 914 units), portrait.</summary>
    public class DeviceDisplayImplementation : IDeviceDisplay
    {
        public DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2400, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    }

    public static class DeviceDisplay
    {
        public static IDeviceDisplay Current { get; } = new DeviceDisplayImplementation();
        public static DisplayInfo MainDisplayInfo => Current.MainDisplayInfo;
    }
}

// Stands in for MAUI's Android host (MauiApplication, MauiAppCompatActivity, Platform.CurrentActivity) and for the Android system's launch of the app on the console device.
using Android.App;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownership) : base(handle, ownership) { }

        public IServiceProvider Services { get; protected set; }
        public IApplication Application { get; protected set; }

        protected abstract MauiApp CreateMauiApp();

        // As on Android: the app's services are built, then the MAUI Application is made from them.
        public override void OnCreate()
        {
            IPlatformApplication.Current = this;
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }

    public class MauiAppCompatActivity : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            // This stub only records the activity. MAUI's own activity also creates the app's
            // window and content view here.
            ApplicationModel.Platform.Init(this, savedInstanceState);
            base.OnCreate(savedInstanceState);
        }

        internal void Create(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    /// <summary>What Android does when the user opens the app: the application's OnCreate (CreateMauiApp), then the launcher activity's OnCreate.</summary>
    public static class AndroidLauncher
    {
        public static Controls.Application Launch(MauiApplication application, MauiAppCompatActivity mainActivity)
        {
            // A launch is a new process: what an earlier launch left waiting (alerts, async work) no longer holds the device.
            Controls.Dialog.Forget();
            StandIn.Device.UiLoop.Main.ForgetPending();
            application.OnCreate();
            mainActivity.Create(null);
            return (Controls.Application)application.Application;
        }
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static partial class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Android.OS.Bundle bundle) => CurrentActivity = activity;
    }
}

using Android.Runtime;
using StandIn.Device;

namespace RaldeVex
{
    // The app's short entry on the stand-in Android device: Android's launch of MainApplication and MainActivity, then the console shows the App's page.
    public static class Program
    {
        public static void Main(string[] args)
        {
            UiLoop.Main.Attach();
            var app = AndroidLauncher.Launch(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer), new MainActivity());
            new ConsoleDevice(app).Run(Console.In, Console.Out);
        }
    }
}

using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

namespace elvotor
{
    // Short messages at the bottom of the screen, shown as toasts.
    public static class XFToast
    {
        public static void ShortMessage(string message)
        {
            // Marshalled to the main thread, so it can be called from any thread. It returns
            // before the toast is shown.
            MainThread.BeginInvokeOnMainThread(async () => await Toast.Make(message, ToastDuration.Short).Show());
        }
    }
}

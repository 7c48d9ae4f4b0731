/*
 * Shows and hides one loading dialog through Acr.UserDialogs; the static field keeps only the
 * latest dialog, which HideLoader dismisses.
 */
using Acr.UserDialogs;

namespace RaldeVex.Services.Messaging
{
    static class LoadingService
    {
        static IProgressDialog loader;

        public static void ShowLoader(string message = "Loading...")
        {
            loader = UserDialogs.Instance.Loading(message);
        }

        public static void HideLoader()
        {
            loader?.Hide();
        }
    }
}

using Acr.UserDialogs;

namespace RaldeVex.Services.Messaging
{
    static class LoadingService
    {
        public static void ShowLoader(string message = "Loading...")
        {
            UserDialogs.Instance.Loading(message);
        }

        public static void HideLoader()
        {
            UserDialogs.Instance.Loading(null, null, null, false);
        }
    }
}

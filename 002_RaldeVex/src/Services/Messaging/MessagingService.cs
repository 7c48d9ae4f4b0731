/*
 * Shows alerts on the current main page: ShowMessage does not wait for the alert to be dismissed,
 * while Ask awaits the choice and returns true for the accept button.
 */
namespace RaldeVex.Services.Messaging
{
    public static class MessagingService
    {
        public static void ShowMessage(string title, string message)
        {
            Application.Current.MainPage.DisplayAlert(title, message, "Ok");
        }

        public static async Task<bool> Ask(string title, string message, string accept = "Accept", string cancel = "Cancel")
        {
            return await Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }
    }
}

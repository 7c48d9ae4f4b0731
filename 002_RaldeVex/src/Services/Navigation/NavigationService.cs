/*
 * Changes pages through the current main page: Push and Pop act on its navigation stack, while
 * ReplaceCurrentMainPage swaps the root page itself and leaves that stack behind.
 */
namespace RaldeVex.Services.Navigation
{
    static class NavigationService
    {
        public static void ReplaceCurrentMainPage(Page page)
        {
            Application.Current.MainPage = page;
        }

        public static async Task PushNavigation(Page page)
        {
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }

        public static async Task PopNavigation()
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}

/*
 * A popup showing a running activity indicator above a "Loading..." label.
 */
using Mopups.Pages;

namespace RaldeVex.Views
{
    // The popup shown while a slow call runs.
    public class LoadingPage : PopupPage
    {
        public LoadingPage()
        {
            Content = new VerticalStackLayout
            {
                Children =
                {
                    new ActivityIndicator { IsRunning = true },
                    new Label { Text = "Loading..." },
                }
            };
        }
    }
}

// Stand-in for Mopups (popup pages over the current page): a plain stack of popups.
namespace Mopups.Pages
{
    public class PopupPage : Microsoft.Maui.Controls.ContentPage
    {
    }
}

namespace Mopups.Interfaces
{
    using Mopups.Pages;

    public interface IPopupNavigation
    {
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Mopups.Services
{
    using Mopups.Interfaces;
    using Mopups.Pages;

    public class MopupService : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new MopupService();

        readonly List<PopupPage> stack = new();

        /// <summary>
        /// Pages are only recorded in a list; nothing is shown and animate is ignored, unlike
        /// Mopups.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            stack.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count > 0)
                stack.RemoveAt(stack.Count - 1);
            return Task.CompletedTask;
        }
    }
}

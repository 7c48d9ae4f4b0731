// Stand-in for CommunityToolkit.Maui's Toast (Alerts): the device reports the toast's text.
using StandIn.Device;

namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration { Short, Long }

    public interface IToast
    {
        string Text { get; }
        ToastDuration Duration { get; }
        Task Show(CancellationToken token = default);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    using CommunityToolkit.Maui.Core;

    public class Toast : IToast
    {
        public string Text { get; private set; }
        public ToastDuration Duration { get; private set; }

        public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
            new Toast { Text = message, Duration = duration };

        /// <summary>
        /// Nothing is shown on screen: the text goes to the device log, and the token is not
        /// consulted.
        /// </summary>
        public Task Show(CancellationToken token = default)
        {
            DeviceLog.Report("[toast] " + Text);
            return Task.CompletedTask;
        }
    }
}

/*
 * Sends one analytics event through the registered IAnalyticsService, if one is registered.
 */
using elvotor.Interfaces;

namespace elvotor.Helpers
{
    public static class AnalyticsHelper
    {
        public static void LogEvent(string eventName, string viewName, string value)
        {
            // The view name goes under the ViewName key and the value under the event's own name;
            // a null value is sent as empty, and nothing is logged when no service is found.
            DependencyService.Get<IAnalyticsService>()?.LogEvent(eventName, new Dictionary<string, object>
            {
                { elvotor.Enum.AnalyticsOptions.ViewName, viewName },
                { eventName, value ?? string.Empty },
            });
        }
    }
}

/*
 * Contract for recording a named event with a dictionary of parameter values.
 */
namespace elvotor.Interfaces;

public interface IAnalyticsService
{
	void LogEvent(string eventName, IDictionary<string, object> parameters);
}

/*
 * An event name plus string key-value properties for tracking.
 */
namespace QuavaVia;

public interface ITrackingEvent
{
    string EventName { get; }
    IDictionary<string, string> Properties { get; }
}

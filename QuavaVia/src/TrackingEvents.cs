/*
 * Telemetry event types whose names and keys come from TelemetryPayloadContract, plus a
 * correlation id. Because the id provider is registered as a singleton, each run uses one id.
 */
using QuavaVia.Tracking;

namespace QuavaVia;

public class CommandExecutedEvent(string commandName, Dictionary<string, string> parameters) : ITrackingEvent
{
    public string EventName => TelemetryPayloadContract.CommandExecutedEventName;

    /// <summary>
    /// The parameters are copied and the command name is added. A parameter that uses the Command
    /// key is overwritten.
    /// </summary>
    public IDictionary<string, string> Properties { get; } =
        new Dictionary<string, string>(parameters) { [TelemetryPayloadContract.Command] = commandName };
}

public class CommandFailedEvent(string commandName, string message) : ITrackingEvent
{
    public string EventName => TelemetryPayloadContract.CommandFailedEventName;

    public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>
    {
        [TelemetryPayloadContract.Command] = commandName,
        [TelemetryPayloadContract.Error] = message
    };
}

/// <summary>
/// One id per run.
/// </summary>
public class CorrelationIdProvider : ICorrelationIdProvider
{
    /// <summary>
    /// The id is created once per instance.
    /// </summary>
    public Guid CorrelationId { get; } = Guid.NewGuid();
}

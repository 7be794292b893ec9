namespace RennoRo.Sdk.Logging;

/// <summary>
///     Api Logger can be used to persist LogEvents.
///     You can inject your own implementation for persisting logs to application logs, telemetry etc.
/// </summary>
public interface IApiLogger
{
    /// <summary>
    ///     Log / persist a LogEvent.
    /// </summary>
    /// <param name="logEvent"><see cref="Core.LogEvent" /> to log.</param>
    void Write(Core.LogEvent logEvent);
}

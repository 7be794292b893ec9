/*
 * Fixes the event names and property keys of the telemetry payload. RequiredContextPropertyKeys
 * matches the four keys that TelemetryEventPropertyBuilder.Build always adds. The two base lists
 * pair the command key, plus error for failures, with each event name.
 */
using System.Collections.Generic;

namespace QuavaVia.Tracking;

public static class TelemetryPayloadContract
{
    public const string CommandExecutedEventName = "commandExecuted";
    public const string CommandFailedEventName = "commandFailed";
    public const string Command = "command";
    public const string Error = "error";
    public const string CorrelationId = "correlationId";
    public const string Timestamp = "timestamp";
    public const string Os = "os";
    public const string CliVersion = "cliVersion";
    public const string CliVersionUnknown = "unknown";

    public static readonly IReadOnlyList<string> RequiredContextPropertyKeys =
    [
        CorrelationId,
        Timestamp,
        Os,
        CliVersion
    ];

    public static readonly IReadOnlyList<string> CommandExecutedBasePropertyKeys =
    [
        Command
    ];

    public static readonly IReadOnlyList<string> CommandFailedBasePropertyKeys =
    [
        Command,
        Error
    ];
}

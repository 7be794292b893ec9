/*
 * Merges the caller's event properties with four context entries: correlation id, UTC timestamp,
 * OS text and a normalized CLI version.
 */
using System.Collections.Generic;

namespace QuavaVia.Tracking;

public static class TelemetryEventPropertyBuilder
{
    public static Dictionary<string, string> Build(
        IDictionary<string, string> eventProperties,
        Guid correlationId,
        DateTimeOffset executedAtUtc,
        string osDescription,
        string? cliVersion)
    {
        ArgumentNullException.ThrowIfNull(eventProperties);

        // The context keys are written after the copy, so a caller property with the same key is
        // overwritten. The copy compares keys with the default ordinal comparer, and UtcDateTime
        // makes the round-trip timestamp end in Z.
        var result = new Dictionary<string, string>(eventProperties)
        {
            [TelemetryPayloadContract.CorrelationId] = correlationId.ToString(),
            [TelemetryPayloadContract.Timestamp] = executedAtUtc.UtcDateTime.ToString("o"),
            [TelemetryPayloadContract.Os] = osDescription ?? string.Empty,
            [TelemetryPayloadContract.CliVersion] = NormalizeCliVersion(cliVersion)
        };

        return result;
    }

    public static string NormalizeCliVersion(string? cliVersion) => string.IsNullOrWhiteSpace(cliVersion)
        ? TelemetryPayloadContract.CliVersionUnknown
        : cliVersion.Trim();
}

/*
 * Renders a Serilog event as one JSON object with eventName, properties and metrics members, and
 * writes nothing unless EventName is a non-blank string. Format pulls the Properties and Metrics
 * entries through ExtractPropertyDictionary. That method flattens structures and dictionaries one
 * level and hands each value to ToDictionaryValue, which recursively turns it into plain values
 * that System.Text.Json can serialize.
 */
using Serilog.Events;
using Serilog.Formatting;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace QuavaVia.Tracking;

public sealed class TelemetryEventFormatter : ITextFormatter
{
    /// <summary>
    /// A null naming policy keeps member and key names exactly as written, so the output keeps the
    /// names eventName, properties and metrics.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNamingPolicy = null,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
    };

    public void Format(LogEvent logEvent, TextWriter output)
    {
        if (!logEvent.Properties.TryGetValue("EventName", out var eventNameProperty))
            return;

        if (eventNameProperty is not ScalarValue { Value: string eventName } || string.IsNullOrWhiteSpace(eventName))
            return;

        // A missing entry, or one that is neither a structure nor a dictionary, becomes an empty
        // object rather than being left out.
        var eventProperties = ExtractPropertyDictionary(logEvent, "Properties") ?? [];
        var metrics = ExtractPropertyDictionary(logEvent, "Metrics") ?? [];

        var summary = new
        {
            eventName,
            properties = eventProperties,
            metrics
        };

        output.Write(JsonSerializer.Serialize(summary, JsonOptions));
    }

    private static Dictionary<string, object?>? ExtractPropertyDictionary(LogEvent logEvent, string key)
    {
        if (!logEvent.Properties.TryGetValue(key, out var value))
            return null;

        if (value is StructureValue structure)
        {
            return structure.Properties.ToDictionary(
                p => p.Name,
                p => ToDictionaryValue(p.Value));
        }

        if (value is DictionaryValue dictionary)
        {
            return dictionary.Elements.ToDictionary(
                kv => kv.Key.Value?.ToString() ?? "",
                kv => ToDictionaryValue(kv.Value));
        }

        return ToDictionaryValue(value) as Dictionary<string, object?>;
    }

    /// <summary>
    /// Scalars yield their raw value, and other shapes are rebuilt as lists and string-keyed
    /// dictionaries; a sequence of 1 and "a" becomes a list holding 1 and "a".
    /// </summary>
    internal static object? ToDictionaryValue(LogEventPropertyValue val) => val switch
    {
        ScalarValue scalar => scalar.Value,
        // Serilog destructures sequences/dictionaries to IReadOnlyList<LogEventPropertyValue> and
        // IReadOnlyDictionary<ScalarValue, LogEventPropertyValue> respectively. Convert them into
        // plain CLR values recursively so the emitted JSON matches the telemetry contract.
        SequenceValue seq => seq.Elements.Select(ToDictionaryValue).ToList(),
        DictionaryValue dict => dict.Elements.ToDictionary(
            kv => kv.Key.Value?.ToString() ?? "",
            kv => ToDictionaryValue(kv.Value)),
        StructureValue structure => structure.Properties.ToDictionary(
            p => p.Name,
            p => ToDictionaryValue(p.Value)),
        _ => val.ToString()
    };
}

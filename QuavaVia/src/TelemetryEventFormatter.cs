/*
 * Serilog formatter that writes a log event as one compact JSON telemetry record with its event
 * name and "Properties" and "Metrics" maps. An event without a non-blank string EventName produces
 * no output. ConvertLogEventValue recursively turns Serilog's value tree into plain values, lists
 * and dictionaries for System.Text.Json.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Serilog.Events;
using Serilog.Formatting;

namespace QuavaVia;

public sealed class TelemetryEventFormatter : ITextFormatter
{
    /// <summary>
    /// A null naming policy keeps the C# casing Name, Properties and Metrics instead of camelCase.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNamingPolicy = null, // preserve your casing
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
    };

    public void Format(LogEvent logEvent, TextWriter output)
    {
        if (!logEvent.Properties.TryGetValue("EventName", out var nameVal)
            || nameVal is not ScalarValue { Value: string name }
            || string.IsNullOrWhiteSpace(name))
        {
            return;
        }

        // helper to extract & Dict<string,object?> from a structured property
        Dictionary<string, object?>? ExtractDict(string key)
        {
            if (!logEvent.Properties.TryGetValue(key, out var val))
                return null;

            // Structure and dictionary values become string-keyed maps. A null dictionary key
            // becomes "", and two keys with the same text make ToDictionary throw.
            return val switch
            {
                StructureValue sv => sv.Properties
                                         .ToDictionary(p => p.Name, p => ConvertLogEventValue(p.Value)),
                DictionaryValue dv => dv.Elements
                                         .ToDictionary(
                                             k => k.Key.Value?.ToString() ?? "",
                                             k => ConvertLogEventValue(k.Value)),
                _ => ConvertLogEventValue(val) as Dictionary<string, object?>
            };
        }

        // A missing or non-map property still serializes as {}, so both keys appear in every
        // record written.
        var props = ExtractDict("Properties") ?? new Dictionary<string, object?>();
        var metrics = ExtractDict("Metrics") ?? new Dictionary<string, object?>();


        // serialize payload = { Name, Properties, Metrics }
        var payload = new
        {
            Name = name,
            Properties = props,
            Metrics = metrics
        };

        // Writes the JSON object alone, with no trailing newline or separator.
        output.Write(JsonSerializer.Serialize(payload, JsonOptions));
    }
    /// <summary>
    /// Scalars unwrap to their raw value and sequences become lists. Value kinds not listed fall
    /// back to their rendered text.
    /// </summary>
    internal static object? ConvertLogEventValue(Serilog.Events.LogEventPropertyValue val)

    {
        return val switch
        {
            ScalarValue sv => sv.Value,
            SequenceValue seq => seq.Elements.Select(ConvertLogEventValue).ToList(),
            DictionaryValue dict => dict.Elements
                          .ToDictionary(
                              k => k.Key.Value?.ToString() ?? "",
                              k => ConvertLogEventValue(k.Value)),
            StructureValue str => str.Properties
                          .ToDictionary(p => p.Name, p => ConvertLogEventValue(p.Value)),
            _ => val.ToString()
        };
    }
}

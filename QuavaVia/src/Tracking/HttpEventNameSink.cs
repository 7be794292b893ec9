/*
 * A Serilog sink that posts each event carrying an EventName property to an HTTP endpoint named
 * after that event. Emit appends the escaped name to the base address, and ExtractProperties
 * flattens the Properties dictionary into text pairs. The JSON body is then sent synchronously and
 * any failure is ignored.
 */
using Serilog.Core;
using Serilog.Events;
using System.Text;
using System.Text.Json;
using LogEvent = Serilog.Events.LogEvent;

namespace QuavaVia.Tracking;

public sealed class HttpEventNameSink(string baseUrl) : ILogEventSink
{
    private static readonly HttpClient _http = new();
    private static readonly JsonSerializerOptions _json = new();
    private readonly string _baseUrl = baseUrl.TrimEnd('/');

    public void Emit(LogEvent logEvent)
    {
        if (!logEvent.Properties.TryGetValue("EventName", out var name)) return;
        // The rendered text of a string scalar comes wrapped in double quotes, so they are trimmed
        // before the name goes into the path.
        var eventName = name.ToString().Trim('"');
        var url = $"{_baseUrl}/{Uri.EscapeDataString(eventName)}";

        var payload = new
        {
            Properties = ExtractProperties(logEvent)
        };

        try
        {
            using var content = new StringContent(JsonSerializer.Serialize(payload, _json), Encoding.UTF8, "application/json");
            using var response = _http.PostAsync(url, content).GetAwaiter().GetResult();
        }
        catch
        {
            // Fire-and-forget: ignore errors
        }
    }

    /// <summary>
    /// Only a DictionaryValue is read; a missing or differently shaped Properties value yields an
    /// empty map, so the body becomes {"Properties":{}}.
    /// </summary>
    private static Dictionary<string, string> ExtractProperties(LogEvent logEvent)
    {
        if (logEvent.Properties.TryGetValue("Properties", out var val) &&
            val is DictionaryValue dict)
        {
            var dictResult = new Dictionary<string, string>(dict.Elements.Count);
            foreach (var kv in dict.Elements)
            {
                var key   = kv.Key.Value?.ToString() ?? string.Empty;
                var value = kv.Value?.ToString().Trim('"') ?? string.Empty;
                dictResult[key] = value;
            }
            return dictResult;
        }
        return new Dictionary<string, string>();
    }
}

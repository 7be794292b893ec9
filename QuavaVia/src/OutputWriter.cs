/*
 * Sends all command output through one writer that holds a lock. The format is checked on every
 * call from globalOptions.OutputFormat, so Program can set it after the writer is created. In txt
 * mode, messages and aligned tables are written at once. In json mode they collect in one pending
 * object that Flush prints and clears. A nonzero Flush ends the process inside the lock.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RennoRo.Sdk.Properties;

namespace QuavaVia;

/// <summary>
/// Values match the columns by position. Missing trailing values show as empty, and extra values
/// are dropped.
/// </summary>
public class TableRow(params object?[] values)
{
    public object?[] Values { get; } = values;
}

/// <summary>
/// txt: lines and tables are written as they come, errors to stderr. json: what is written up to a
/// Flush goes out as one JSON object ("information", "warnings", "errors", "data" or the set's name).
/// A nonzero Flush ends the process with that exit code.
/// </summary>
public class OutputWriter(IGlobalOptions globalOptions) : IOutputWriter
{
    /// <summary>
    /// Serializes writes from command code and from property-watch callbacks, which may run on
    /// other threads.
    /// </summary>
    private readonly object gate = new();
    private readonly JObject pending = new();

    private bool IsJson => string.Equals(globalOptions.OutputFormat, "json", StringComparison.OrdinalIgnoreCase);

    public void WriteInformation(string text) => WriteMessage("information", text, Console.Out);

    public void WriteWarning(string text) => WriteMessage("warnings", text, Console.Out);

    public void WriteError(string text) => WriteMessage("errors", text, Console.Error);

    public void WriteData(string[] columns, IEnumerable<TableRow> rows) => WriteTable(null, columns, rows);

    public void WriteData(string name, string[] columns, IEnumerable<TableRow> rows) => WriteTable(name, columns, rows);

    public void Flush(int exitCode = 0)
    {
        lock (gate)
        {
            // Nothing is printed when nothing is pending, so txt runs never print an empty object.
            if (pending.Count > 0)
            {
                Console.Out.WriteLine(pending.ToString(Formatting.Indented));
                pending.RemoveAll();
            }

            Console.Out.Flush();
            Console.Error.Flush();
            if (exitCode != 0)
            {
                // The process ends here, so a caller never returns from a nonzero Flush.
                Environment.Exit(exitCode);
            }
        }
    }

    private void WriteMessage(string key, string text, TextWriter writer)
    {
        lock (gate)
        {
            // In json mode, messages pile up in an array under their key until the next Flush.
            if (!IsJson)
            {
                writer.WriteLine(text);
                return;
            }

            ((JArray)(pending[key] ??= new JArray())).Add(text);
        }
    }

    private void WriteTable(string? name, string[] columns, IEnumerable<TableRow> rows)
    {
        // Each row is fitted to the column count. For example, 3 columns and the values (a, b)
        // give [a, b, null].
        var cells = rows.Select(row => columns.Select((_, i) => i < row.Values.Length ? row.Values[i] : null).ToArray()).ToList();
        lock (gate)
        {
            if (IsJson)
            {
                // A table with the same name replaces the earlier one under that key. An unnamed
                // table goes under "data".
                pending[name ?? "data"] = new JArray(cells.Select(row => new JObject(columns.Select((column, i) => new JProperty(column, ToJson(row[i]))))));
                return;
            }

            // Each cell is split into its lines. Carriage returns were already removed by ToText.
            var lines = cells.Select(row => row.Select(cell => ToText(cell).Split('\n')).ToArray()).ToList();
            // A column's width is its longest cell line or its header. For example, header "Name"
            // with cells "abc" and "hello" gives 5.
            var widths = columns.Select((column, i) => lines.SelectMany(row => row[i]).Append(column).Max(text => text.Length)).ToArray();
            if (name != null)
            {
                Console.Out.WriteLine(name);
            }

            Console.Out.WriteLine(Line(columns));
            Console.Out.WriteLine(Line(widths.Select(width => new string('-', width)).ToArray()));
            foreach (var row in lines)
            {
                // A row takes as many lines as its tallest cell, and shorter cells are filled with
                // empty text.
                for (var lineIndex = 0; lineIndex < row.Max(cell => cell.Length); lineIndex++)
                {
                    Console.Out.WriteLine(Line(row.Select(cell => lineIndex < cell.Length ? cell[lineIndex] : string.Empty).ToArray()));
                }
            }

            Console.Out.WriteLine();

            // TrimEnd removes the padding after the last column.
            string Line(string[] texts) => string.Join("  ", texts.Select((text, i) => text.PadRight(widths[i]))).TrimEnd();
        }
    }

    /// <summary>
    /// JSON null and a missing value both print as empty text.
    /// </summary>
    private static string ToText(object? value) => value switch
    {
        null => string.Empty,
        JValue { Type: JTokenType.Null } => string.Empty,
        DateTime date => date.ToString("yyyy-MM-dd"),
        _ => value.ToString()?.Replace("\r", string.Empty) ?? string.Empty
    };

    /// <summary>
    /// A property value is parsed from its text so that JSON nests as JSON instead of as a quoted
    /// string.
    /// </summary>
    private static JToken ToJson(object? value) => value switch
    {
        null => JValue.CreateNull(),
        JToken token => token,
        PropertyValue => ParseOrText(value.ToString()),
        DateTime date => new JValue(date.ToString("yyyy-MM-dd")),
        _ => JToken.FromObject(value)
    };

    /// <summary>
    /// Text that is not JSON is taken as a string: a property value's text (its JSON, except for a
    /// plain string), or a value given to "property set".
    /// </summary>
    internal static JToken ParseOrText(string? text)
    {
        // For example, "3" becomes the number 3, "{\"a\":1}" becomes an object, and on becomes the
        // string "on".
        try
        {
            return JToken.Parse(text ?? string.Empty);
        }
        catch (JsonReaderException)
        {
            return new JValue(text);
        }
    }
}

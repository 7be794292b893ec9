using Newtonsoft.Json;

namespace QuavaVia;

/// <summary>
/// A single language entry from a firmware package's manifest.
/// </summary>
public sealed record FirmwareLanguage(string Target, string Type, string RegionId, string RegionName, string LanguageId, string LanguageName);

/// <summary>
/// Summary of a firmware package's manifest: package name, version, release
/// date, and the set of language packages it carries.
/// </summary>
public sealed record FirmwarePackageInfo(string ProductName, string Version, string ReleaseDate, IReadOnlyList<FirmwareLanguage> Languages)
{
}

/// <summary>
/// Tolerant converter for locale ID values: accepts integers as well as
/// decimal or hex strings like "0x00040C00".
/// </summary>
public sealed class LocaleIdJsonConverter : JsonConverter<int?>
{
    public override int? ReadJson(JsonReader reader, Type objectType, int? existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.Null:
                return null;
            case JsonToken.Integer:
                // The integer token arrives as a long, so values outside the int range throw here
                // rather than being truncated.
                return Convert.ToInt32(reader.Value);
            case JsonToken.String:
                return Parse((string)reader.Value!, reader.Path);
            default:
                throw new JsonSerializationException($"Unexpected token {reader.TokenType} for locale ID at '{reader.Path}'. Expected an integer or a decimal/hex string.");
        }
    }

    public override void WriteJson(JsonWriter writer, int? value, JsonSerializer serializer)
    {
        writer.WriteValue(value);
    }

    /// <summary>
    /// Parse a decimal or 0x-prefixed hex string into a locale ID. Returns
    /// null when the input is empty.
    /// </summary>
    public static int? Parse(string input, string? path = null)
    {
        // Empty or whitespace-only text counts as "no locale ID", just like a JSON null, and is
        // not treated as malformed.
        if (string.IsNullOrWhiteSpace(input))
            return null;

        // Trimming first lets padded text such as " 0x10 " still match the hex prefix check.
        var s = input.Trim();
        try
        {
            // Convert.ToInt32 with base 16 accepts the "0x" prefix itself, so "0x00040C00" gives
            // 265216. Eight-digit hex above 0x7FFFFFFF comes back negative instead of overflowing.
            return s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? Convert.ToInt32(s, 16)
                : int.Parse(s);
        }
        catch (Exception ex) when (ex is FormatException or OverflowException)
        {
            // The original untrimmed input is quoted, and the JSON path is added only when one is
            // known.
            throw new JsonSerializationException($"Invalid locale ID '{input}'{(path == null ? string.Empty : $" at '{path}'")}. Expected a decimal or hex (0x...) value.", ex);
        }
    }
}

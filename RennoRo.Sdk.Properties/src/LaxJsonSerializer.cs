using System.Text.Json;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// Reads JSON that may hold comments and trailing commas, as definition documents may.
/// </summary>
static class LaxJsonSerializer
{
    public static readonly JsonDocumentOptions Options = new()
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip,
    };

    public static string Write(JsonElement json) => json.GetRawText();

    public static JsonDocument ReadJsonDocumentFromText(string text) => JsonDocument.Parse(text, Options);
}

/*
 * Plain data classes for a device definitions catalog, bound to JSON by System.Text.Json. The root
 * holds a version and a map from release key to release. Each release carries a URL, a SHA-256
 * value, a minimum CLI version, a UTC release time and two optional components. The
 * JsonPropertyName attributes fix the camelCase wire names, so renaming a C# property leaves the
 * JSON mapping unchanged.
 */
using System.Text.Json.Serialization;

namespace QuavaVia
{
    /// <summary>
    /// Root of the published device definitions catalog.
    /// </summary>
    public class DefinitionCatalog
    {
        [JsonPropertyName("version")] public string? Version { get; set; }
        [JsonPropertyName("versions")] public Dictionary<string, DefinitionRelease>? Versions { get; set; }
    }

    public class DefinitionRelease
    {
        [JsonPropertyName("url")] public string? Url { get; set; }
        [JsonPropertyName("sha256")] public string? Sha256 { get; set; }
        [JsonPropertyName("minCliVersion")] public string? MinCliVersion { get; set; }
        /// <summary>
        /// Unlike the other members, this is a non-nullable DateTime, so a release with no
        /// releasedUtc deserializes to DateTime.MinValue rather than null.
        /// </summary>
        [JsonPropertyName("releasedUtc")] public DateTime ReleasedUtc { get; set; }
        [JsonPropertyName("components")] public DefinitionComponents? Components { get; set; }
    }

    public class DefinitionComponents
    {
        [JsonPropertyName("deviceInfo")] public DefinitionComponent? DeviceInfo { get; set; }
        [JsonPropertyName("properties")] public DefinitionComponent? Properties { get; set; }
    }

    public class DefinitionComponent
    {
        [JsonPropertyName("version")] public string? Version { get; set; }
        [JsonPropertyName("sha256")] public string? Sha256 { get; set; }
        [JsonPropertyName("schemaVersion")] public string? SchemaVersion { get; set; }
    }
}

/*
 * Version and platform helpers for update checks. The installed version comes from the assembly's
 * informational version. LATEST.json is read from a file or fetched from the configured URL, then
 * parsed. The catalog is matched against the OS and architecture keys to find a download URL.
 * Failures that cannot be recovered are raised as VersionCheckTerminalException with a code.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace QuavaVia;

/// <summary>
/// The version of this belroro build (its informational version).
/// </summary>
public class InstalledVersionProvider : IInstalledVersionProvider
{
    /// <summary>
    /// A missing attribute throws, and AppSettings catches this to keep a definition bundle.
    /// </summary>
    public string GetInstalledVersion() =>
        typeof(InstalledVersionProvider).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
        ?? throw new VersionCheckTerminalException("INSTALLED_VERSION_UNAVAILABLE", "Unable to read the installed belroro version.");
}

public class OsKeyProvider : IOsKeyProvider
{
    /// <summary>
    /// Any OS other than Windows or macOS is reported as "linux".
    /// </summary>
    public string OsKey() =>
        RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "windows"
        : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "macos"
        : "linux";

    /// <summary>
    /// For example, X64 becomes "x64" and Arm64 becomes "arm64".
    /// </summary>
    public string ArchitectureKey() => RuntimeInformation.OSArchitecture.ToString().ToLowerInvariant();
}

/// <summary>
/// Reads LATEST.json from the given file, or from ApiUrls:LatestJsonUrl when no file is given.
/// </summary>
public class LatestVersionContentProvider : ILatestVersionContentProvider
{
    /// <summary>
    /// One shared client with a 30-second timeout serves every fetch.
    /// </summary>
    private static readonly HttpClient HttpClient = new() { Timeout = TimeSpan.FromSeconds(30) };

    public async Task<string> GetLatestFileJsonContent(string latestFilePath)
    {
        try
        {
            // An empty or whitespace path means fetch from the configured URL. Any failure,
            // whether from the network or the file, is wrapped below.
            return string.IsNullOrWhiteSpace(latestFilePath)
                ? await HttpClient.GetStringAsync(RuntimeUrlSettingsProvider.Current.LatestJsonUrl)
                : await File.ReadAllTextAsync(latestFilePath);
        }
        catch (Exception exception)
        {
            // The original error is kept as the inner exception of a
            // LatestVersionDownloadException.
            throw new VersionCheckTerminalException(
                "LATEST_VERSION_UNAVAILABLE",
                "Unable to get the latest belroro version. Please check manually at developer.devices.example.",
                new LatestVersionDownloadException(exception.Message, exception));
        }
    }
}

/// <summary>
/// LATEST.json: {"version": "1.8.0", "releases": [{"version": "1.8.0", "targets": [{"os": "linux",
/// "architecture": "x64", "downloadUrl": "..."}]}]}.
/// </summary>
public class LatestInformationProvider(IOsKeyProvider osKeyProvider) : ILatestInformationProvider
{
    /// <summary>
    /// The caller owns the returned JsonDocument and must dispose it.
    /// </summary>
    public JsonDocument ParseLatestVersionJson(string jsonContent)
    {
        try
        {
            return JsonDocument.Parse(jsonContent);
        }
        catch (JsonException exception)
        {
            throw new VersionCheckTerminalException("LATEST_VERSION_INVALID", "The latest version information is not valid JSON.", exception);
        }
    }

    /// <summary>
    /// The root must be an object with a string "version". Anything else throws.
    /// </summary>
    public string GetVersion(JsonDocument jsonDocument) =>
        jsonDocument.RootElement.ValueKind == JsonValueKind.Object
        && jsonDocument.RootElement.TryGetProperty("version", out var version)
        && version.ValueKind == JsonValueKind.String
            ? version.GetString()!
            : throw new VersionCheckTerminalException("LATEST_VERSION_INVALID", "The latest version information holds no version.");

    /// <summary>
    /// For example, with version 1.8.0 on linux x64, the first matching target's URL is returned.
    /// Releases of other versions are ignored, and no match gives an empty string.
    /// </summary>
    public string GetDownloadUrl(JsonDocument jsonDocument)
    {
        var version = GetVersion(jsonDocument);
        return GetVersionCatalog(jsonDocument)
            .Where(entry => entry.Version == version)
            .SelectMany(entry => entry.Targets)
            .FirstOrDefault(target => target.Os == osKeyProvider.OsKey() && target.Architecture == osKeyProvider.ArchitectureKey())
            ?.DownloadUrl ?? string.Empty;
    }

    /// <summary>
    /// Parsing is lenient here. Missing or non-array releases give an empty list, non-array targets
    /// give no targets, and missing fields read as empty strings.
    /// </summary>
    public IReadOnlyList<VersionCatalogEntry> GetVersionCatalog(JsonDocument jsonDocument)
    {
        if (jsonDocument.RootElement.ValueKind != JsonValueKind.Object
            || !jsonDocument.RootElement.TryGetProperty("releases", out var releases)
            || releases.ValueKind != JsonValueKind.Array)
        {
            return Array.Empty<VersionCatalogEntry>();
        }

        return releases.EnumerateArray()
            .Select(release => new VersionCatalogEntry(
                Text(release, "version"),
                release.TryGetProperty("targets", out var targets) && targets.ValueKind == JsonValueKind.Array
                    ? targets.EnumerateArray().Select(target => new VersionDownloadTarget(Text(target, "os"), Text(target, "architecture"), Text(target, "downloadUrl"))).ToList()
                    : new List<VersionDownloadTarget>()))
            .ToList();
    }

    /// <summary>
    /// A missing or non-string field reads as an empty string.
    /// </summary>
    private static string Text(JsonElement element, string name) =>
        element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String
            ? value.GetString()!
            : string.Empty;
}

public record VersionCatalogRow(string Version, string Os, string Architecture, string DownloadUrl);

/// <summary>
/// A release with no targets produces no rows.
/// </summary>
public static class VersionCatalogHelper
{
    /// <summary>
    /// One row per download target, in catalog order.
    /// </summary>
    public static IEnumerable<VersionCatalogRow> ExpandToRows(IReadOnlyList<VersionCatalogEntry> catalog) =>
        catalog.SelectMany(entry => entry.Targets.Select(target => new VersionCatalogRow(entry.Version, target.Os, target.Architecture, target.DownloadUrl)));
}

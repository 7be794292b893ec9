/*
 * Builds one configuration per process and reads URLs and CLI flags from it. The sources are an
 * optional appsettings.json in the executable's folder and then environment variables. URL keys
 * that are missing come back as empty strings. AppSettings fills its static fields in declaration
 * order and picks the definition folder once, so every definition path and version it reports is
 * fixed for the whole run. When no folder qualifies, those paths and the version are null.
 */
using Microsoft.Extensions.Configuration;

namespace QuavaVia;

/// <summary>
/// The URL settings: appsettings.json beside the executable, overridden by environment variables
/// (e.g. ApiUrls__FirmwareBaseUrl).
/// </summary>
public class RuntimeUrlSettingsProvider
{
    /// <summary>
    /// This single shared instance owns the configuration that AppSettings also reads its
    /// "Settings" section from.
    /// </summary>
    public static RuntimeUrlSettingsProvider Current { get; } = new();

    /// <summary>
    /// Environment variables are added after the JSON file, so they win on the same key. The file
    /// is optional, so a missing file just leaves those keys unset.
    /// </summary>
    internal IConfiguration Configuration { get; } = new ConfigurationBuilder()
        .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), optional: true)
        .AddEnvironmentVariables()
        .Build();

    /// <summary>
    /// A missing key gives an empty string rather than null, so callers test for empty or
    /// whitespace, as Program does for the telemetry URL.
    /// </summary>
    public string LatestJsonUrl => Configuration[RuntimeUrlSettingKeys.LatestJsonUrl] ?? string.Empty;
    public string FirmwareBaseUrl => Configuration[RuntimeUrlSettingKeys.FirmwareBaseUrl] ?? string.Empty;
    public string DefinitionsLatestJsonUrl => Configuration[RuntimeUrlSettingKeys.DefinitionsLatestJsonUrl] ?? string.Empty;
    public string TelemetryEndpointUrl => Configuration[RuntimeUrlSettingKeys.TelemetryEndpointUrl] ?? string.Empty;
    public string VersionChangelogUrl => Configuration[RuntimeUrlSettingKeys.VersionChangelogUrl] ?? string.Empty;
    public string PropertyReferenceUrl => Configuration[RuntimeUrlSettingKeys.PropertyReferenceUrl] ?? string.Empty;
    public string CliHelpUrl => Configuration[RuntimeUrlSettingKeys.CliHelpUrl] ?? string.Empty;
}

/// <summary>
/// The CLI's own flags (section "Settings" of the same settings) and the active definition bundle:
/// FENLARIO_CLI_DEFINITION_PATH, else the default folder once a bundle is installed there. A bundle
/// for another CLI major.minor is ignored.
/// </summary>
public static class AppSettings
{
    private static readonly IConfiguration Settings = RuntimeUrlSettingsProvider.Current.Configuration.GetSection("Settings");
    /// <summary>
    /// DoNotVerify returns the path even when the folder does not exist yet.
    /// </summary>
    private static readonly string AppDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Fenlario", "belroro");
    /// <summary>
    /// This field must come after AppDataDirectory, because static initializers run in declaration
    /// order and FindDefinitionDirectory reads that field through DefaultDefinitionDirectory. It is
    /// computed only once, so a bundle installed later in the same run is not seen.
    /// </summary>
    private static readonly string? DefinitionDirectory = FindDefinitionDirectory();

    public static string DefaultDefinitionDirectory => Path.Combine(AppDataDirectory, "Definitions");

    /// <summary>
    /// A missing value, or one that bool.TryParse rejects, counts as false.
    /// </summary>
    public static bool DiagnosticsEnabled => bool.TryParse(Settings["DiagnosticsEnabled"], out var enabled) && enabled;

    public static bool TelemetryDisabled => bool.TryParse(Settings["TelemetryDisabled"], out var disabled) && disabled;

    /// <summary>
    /// An empty or whitespace setting falls back to the Logs folder under the app data directory.
    /// </summary>
    public static string LogFileFolder => string.IsNullOrWhiteSpace(Settings["LogFileFolder"]) ? Path.Combine(AppDataDirectory, "Logs") : Settings["LogFileFolder"]!;

    /// <summary>
    /// The version is read from disk on each access. It is not cached.
    /// </summary>
    public static string? ActiveDefinitionVersion => DefinitionDirectory is null ? null : DefinitionInstaller.ReadDefinitionVersion(DefinitionDirectory);

    public static string? CustomDeviceFilePath => DefinitionDirectory is null ? null : Path.Combine(DefinitionDirectory, DefinitionInstaller.DeviceInfoFileName);

    public static string? CustomPropertyFilePath => DefinitionDirectory is null ? null : Path.Combine(DefinitionDirectory, DefinitionInstaller.PropertiesFileName);

    private static string? FindDefinitionDirectory()
    {
        var fromEnvironment = Environment.GetEnvironmentVariable("FENLARIO_CLI_DEFINITION_PATH");
        // An explicit path is trimmed and made absolute against the current directory.
        var directory = string.IsNullOrWhiteSpace(fromEnvironment) ? DefaultDefinitionDirectory : Path.GetFullPath(fromEnvironment.Trim());
        // Only the default folder must already hold a properties file. An explicit environment
        // path is accepted even without one.
        if (string.IsNullOrWhiteSpace(fromEnvironment) && !File.Exists(Path.Combine(directory, DefinitionInstaller.PropertiesFileName)))
        {
            return null;
        }

        // A bundle that declares no minimum CLI version is accepted without any comparison.
        var minCliVersion = DefinitionInstaller.ReadMinCliVersion(directory);
        try
        {
            // A bundle aimed at another CLI target is dropped, and null makes every definition
            // path and version null.
            return minCliVersion is null || DefinitionInstaller.IsSameCliTarget(minCliVersion, new InstalledVersionProvider().GetInstalledVersion()) ? directory : null;
        }
        catch (VersionCheckTerminalException)
        {
            // When the installed version cannot be read, the bundle is kept rather than dropped.
            return directory;
        }
    }
}

/*
 * Implements the version check subcommand, which compares the installed CLI with the published
 * latest version and reports device definition status. CheckVersion routes to a single-version or
 * an all-versions path. Both read the installed version, fetch and parse the latest-version JSON,
 * then call CheckDefinitions and write text or JSON output depending on the global format. A
 * VersionCheckTerminalException during the CLI step writes an error, tracks a failure event and
 * ends the command before definitions are checked. Empty strings and missing booleans become JSON
 * nulls in every row.
 */
using System.CommandLine;
using System.Text.Json;

using RennoRo.Sdk.Properties;

using Newtonsoft.Json.Linq;

using QuavaVia.Commands;

namespace QuavaVia;

public class VersionCommand : ICommandModule
{
    private readonly ITrackingService trackingService;
    private readonly IOutputWriter outputWriter;
    private readonly IGlobalOptions globalOptions;
    private readonly ILatestVersionContentProvider latestVersionContentProvider;
    private readonly ILatestInformationProvider latestInformationProvider;
    private readonly IInstalledVersionProvider installedVersionProvider;
    private readonly IDefinitionDownloader definitionDownloader;

    /// <summary>
    /// All collaborators come from dependency injection; RootCommandFactory resolves this class
    /// through the service provider.
    /// </summary>
    public VersionCommand(
        ITrackingService trackingService,
        IOutputWriter outputWriter,
        IGlobalOptions globalOptions,
        ILatestVersionContentProvider latestVersionContentProvider,
        ILatestInformationProvider latestInformationProvider,
        IInstalledVersionProvider installedVersionProvider,
        IDefinitionDownloader definitionDownloader)
    {
        this.trackingService = trackingService;
        this.outputWriter = outputWriter;
        this.globalOptions = globalOptions;
        this.latestVersionContentProvider = latestVersionContentProvider;
        this.latestInformationProvider = latestInformationProvider;
        this.installedVersionProvider = installedVersionProvider;
        this.definitionDownloader = definitionDownloader;
    }

    /// <summary>
    /// Builds the 'version' parent with only the check subcommand; RootCommandFactory adds the info
    /// and definition subcommands to the returned command.
    /// </summary>
    public Command Create()
    {
        var version = new Command("version", "Check for published belroro updates and manage device definition bundles.");

        var versionCheckCommand = new Command("check", "Get information from devices.example about current and previous belroro releases, and check whether your installed version and device definitions are up to date.");

        // Arity zero makes --all a flag that takes no value.
        var versionCheckAllOption = new Option<bool>("--all", "Include information about all public belroro releases, including those for architectures that do not match this machine.")
        {
            Arity = ArgumentArity.Zero
        };

        // Its value, which is null when the option is omitted, is passed straight to
        // GetLatestFileJsonContent.
        var latestFilePathOption = new Option<string>("--latest-file-path", "Path to a local LATEST.json override used by version check (hidden; for tests and offline use).")
        {
            IsRequired = false,
            IsHidden = true
        };

        versionCheckCommand.AddOption(versionCheckAllOption);
        versionCheckCommand.AddOption(latestFilePathOption);
        // The handler parameters bind positionally to the two options, so their order here must
        // match CheckVersion's signature.
        versionCheckCommand.SetHandler(
            CheckVersion,
            versionCheckAllOption,
            latestFilePathOption);

        version.AddCommand(versionCheckCommand);
        return version;
    }

    private async Task CheckVersion(bool all, string latestFilePath)
    {
        // --all switches to the catalog view; otherwise only the installed and latest versions are
        // reported.
        if (all)
        {
            await CheckAllVersions(latestFilePath);
            return;
        }

        await CheckLatestVersion(latestFilePath);
    }

    private async Task CheckAllVersions(string latestFilePath)
    {
        // The executed event is tracked before any work, so a later failure records both an
        // executed and a failed event.
        trackingService.TrackEvent(new CommandExecutedEvent("version check", new Dictionary<string, string>()));
        var changelogUrl = RuntimeUrlSettingsProvider.Current.VersionChangelogUrl;
        string? latestVersionPin = null;
        bool? isUpToDate = null;
        IReadOnlyList<VersionCatalogEntry> catalog = Array.Empty<VersionCatalogEntry>();
        string installedVersion;
        string rawInstalledVersion;

        try
        {
            rawInstalledVersion = installedVersionProvider.GetInstalledVersion();
            installedVersion = VersionDisplayFormatter.ToSemanticVersion(rawInstalledVersion);

            var json = await latestVersionContentProvider.GetLatestFileJsonContent(latestFilePath);
            // The parsed document is disposed when the try block exits, so every read from it must
            // happen inside the block.
            using var document = latestInformationProvider.ParseLatestVersionJson(json);
            var latestVersion = latestInformationProvider.GetVersion(document);
            latestVersionPin = VersionDisplayFormatter.ToSemanticVersion(latestVersion);
            // Unlike CheckLatestVersion, this path calls VersionComparisonHelper directly, so a
            // pair that cannot be compared leaves isUpToDate null instead of failing the command.
            isUpToDate = VersionComparisonHelper.IsUpToDate(rawInstalledVersion, latestVersion);
            catalog = latestInformationProvider.GetVersionCatalog(document);
        }
        catch (VersionCheckTerminalException ex)
        {
            outputWriter.WriteError(ex.Message);
            trackingService.TrackEvent(new CommandFailedEvent("version check", ex.Message));
            outputWriter.Flush(100);
            return;
        }

        // The raw installed version, not the display form, is used for the compatibility checks
        // against each release's MinCliVersion.
        var definitionStatus = CheckDefinitions(rawInstalledVersion);
        WriteAllVersionsOutput(installedVersion, latestVersionPin, isUpToDate, definitionStatus, catalog, changelogUrl);
    }

    private void WriteAllVersionsOutput(
        string installedVersion,
        string? latestVersionPin,
        bool? isUpToDate,
        DefinitionStatus definitions,
        IReadOnlyList<VersionCatalogEntry> catalog,
        string changelogUrl)
    {
        // Both row lists are materialized once, so the count check and the column slicing below
        // reuse them.
        var versionRows = BuildAllVersionTargetRows(catalog, changelogUrl).ToList();
        var definitionRows = BuildAllDefinitionRows(definitions).ToList();

        // JSON output gets three named tables: one summary row, then the CLI version rows, then
        // the definition rows with every column.
        if (IsJsonOutput())
        {
            outputWriter.WriteData(
                "Summary",
                AllVersionsSummaryColumns,
                new[]
                {
                    new TableRow(
                        StringToDataValue(installedVersion),
                        StringToDataValue(latestVersionPin),
                        NullableBoolToDataValue(isUpToDate),
                        StringToDataValue(definitions.InstalledVersion),
                        StringToDataValue(definitions.LatestVersion),
                        NullableBoolToDataValue(definitions.IsUpToDate))
                });
            outputWriter.WriteData("Versions", AllVersionsColumns, versionRows);
            outputWriter.WriteData("Definitions", AllDefinitionsColumns, definitionRows);
            return;
        }

        WriteVersionStatusLines(installedVersion, latestVersionPin, isUpToDate, definitions);
        outputWriter.WriteData(CliVersionsHeading, AllVersionsColumns, versionRows);
        // Text output skips the definition table when there are no definition rows. It shows only
        // the first AllDefinitionsTextColumnCount columns (version, minCliVersion, released) of
        // both header and rows.
        if (definitionRows.Count > 0)
        {
            outputWriter.WriteData(DefinitionVersionsHeading, AllDefinitionsColumns[..AllDefinitionsTextColumnCount], definitionRows.Select(row => new TableRow(row.Values[..AllDefinitionsTextColumnCount])));
        }
    }

    /// <summary>
    /// Lazily yields one row per catalog entry, newest ReleasedUtc first, with values in the order
    /// of AllDefinitionsColumns; a missing catalog or missing Versions yields nothing.
    /// </summary>
    private static IEnumerable<TableRow> BuildAllDefinitionRows(DefinitionStatus definitions)
    {
        var versions = definitions.Catalog?.Versions;
        if (versions is null)
        {
            yield break;
        }

        foreach (var (version, release) in versions.OrderByDescending(v => v.Value.ReleasedUtc))
        {
            yield return new TableRow(
                version,
                StringToDataValue(release.MinCliVersion),
                release.ReleasedUtc.ToString("yyyy-MM-dd"),
                StringToDataValue(release.Components?.DeviceInfo?.Version),
                StringToDataValue(release.Components?.Properties?.Version),
                StringToDataValue(release.Components?.Properties?.SchemaVersion),
                new BooleanPropertyValue(version == definitions.Catalog!.Version),
                new BooleanPropertyValue(DefinitionInstaller.IsSameCliTarget(release.MinCliVersion, definitions.InstalledCliVersion)));
        }
    }

    private void WriteVersionStatusLines(
        string installedVersion,
        string? latestVersion,
        bool? isUpToDate,
        DefinitionStatus definitions)
    {
        // Status lines are text-only, so in JSON mode this method does nothing.
        if (IsJsonOutput())
        {
            return;
        }

        outputWriter.WriteInformation($"Installed CLI: {FormatDisplayScalar(installedVersion)}");
        outputWriter.WriteInformation($"Latest CLI: {FormatDisplayScalar(latestVersion)}");
        outputWriter.WriteInformation($"Installed definition: {FormatDisplayScalar(definitions.InstalledVersion)}");
        outputWriter.WriteInformation($"Latest definition: {FormatDisplayScalar(definitions.LatestVersion)}");

        // At most one warning is shown: a CLI update takes precedence, and the definition warning
        // appears only when the CLI is current or could not be compared.
        if (isUpToDate is false)
        {
            outputWriter.WriteWarning(CliUpdateAvailableMessage);
        }
        else if (definitions.IsUpToDate is false)
        {
            outputWriter.WriteWarning(DefinitionUpdateAvailableMessage);
        }

        // A blank line separates the status block from the tables that follow.
        outputWriter.WriteInformation(string.Empty);
    }

    private bool IsJsonOutput() =>
        string.Equals(globalOptions.OutputFormat, "json", StringComparison.OrdinalIgnoreCase);

    private static IEnumerable<TableRow> BuildAllVersionTargetRows(
        IReadOnlyList<VersionCatalogEntry> catalog,
        string changelogUrl)
    {
        // An empty catalog still produces one row with only the changelog URL filled, so the table
        // always has content.
        if (catalog.Count == 0)
        {
            yield return CreateAllVersionTargetRow(null, null, null, null, changelogUrl);
            yield break;
        }

        // Each row that ExpandToRows produces becomes one table row, and every row carries the
        // same changelog URL.
        foreach (var catalogRow in VersionCatalogHelper.ExpandToRows(catalog))
        {
            yield return CreateAllVersionTargetRow(
                catalogRow.Version,
                catalogRow.Os,
                catalogRow.Architecture,
                catalogRow.DownloadUrl,
                changelogUrl);
        }
    }

    private static TableRow CreateAllVersionTargetRow(
        string? version,
        string? os,
        string? architecture,
        string? downloadUrl,
        string changelogUrl) =>
        new(
            StringToDataValue(version),
            StringToDataValue(os),
            StringToDataValue(architecture),
            StringToDataValue(downloadUrl),
            StringToDataValue(changelogUrl));

    /// <summary>
    /// Null or whitespace values show as an empty string in the status lines.
    /// </summary>
    private static string FormatDisplayScalar(string? value) =>
        string.IsNullOrWhiteSpace(value) ? string.Empty : value!;

    /// <summary>
    /// The single-version path reports the installed and latest CLI versions with one download URL,
    /// then the definition status.
    /// </summary>
    private async Task CheckLatestVersion(string latestFilePath)
    {
        trackingService.TrackEvent(new CommandExecutedEvent("version check", new Dictionary<string, string>()));
        var changelogUrl = RuntimeUrlSettingsProvider.Current.VersionChangelogUrl;
        string? latestVersionPin = null;
        bool? isUpToDate = null;
        string? downloadUrl = null;
        string installedVersion;
        string rawInstalledVersion;

        try
        {
            rawInstalledVersion = installedVersionProvider.GetInstalledVersion();
            installedVersion = VersionDisplayFormatter.ToSemanticVersion(rawInstalledVersion);

            var json = await latestVersionContentProvider.GetLatestFileJsonContent(latestFilePath);
            using var document = latestInformationProvider.ParseLatestVersionJson(json);
            var latestVersion = latestInformationProvider.GetVersion(document);
            latestVersionPin = VersionDisplayFormatter.ToSemanticVersion(latestVersion);
            // CompareVersions throws when the versions cannot be compared; the catch below turns
            // that into an error and an early return.
            isUpToDate = CompareVersions(rawInstalledVersion, latestVersion);
            downloadUrl = latestInformationProvider.GetDownloadUrl(document);
        }
        catch (VersionCheckTerminalException ex)
        {
            outputWriter.WriteError(ex.Message);
            trackingService.TrackEvent(new CommandFailedEvent("version check", ex.Message));
            outputWriter.Flush(100);
            return;
        }

        var definitionStatus = CheckDefinitions(rawInstalledVersion);

        // Writes the status lines and warnings in text mode only.
        WriteVersionStatusLines(installedVersion, latestVersionPin, isUpToDate, definitionStatus);

        // Text mode ends with a four-column table, because the up-to-date flags already appeared
        // as warnings and the definition versions as status lines.
        if (!IsJsonOutput())
        {
            outputWriter.WriteData(
                CliVersionsHeading,
                ["installedVersion", "latestVersion", "downloadUrl", "changelogUrl"],
                new[]
                {
                    new TableRow(
                        StringToDataValue(installedVersion),
                        StringToDataValue(latestVersionPin),
                        StringToDataValue(downloadUrl),
                        StringToDataValue(changelogUrl))
            });
            return;
        }

        // JSON mode writes one unnamed row that combines CLI and definition fields, with column
        // names in the same order as the values.
        outputWriter.WriteData(
            ["installedVersion", "latestVersion", "isUpToDate", "downloadUrl", "changelogUrl", "installedDefinitionVersion", "latestDefinitionVersion", "isDefinitionUpToDate"],
            new[]
            {
                new TableRow(
                    StringToDataValue(installedVersion),
                    StringToDataValue(latestVersionPin),
                    NullableBoolToDataValue(isUpToDate),
                    StringToDataValue(downloadUrl),
                    StringToDataValue(changelogUrl),
                    StringToDataValue(definitionStatus.InstalledVersion),
                    StringToDataValue(definitionStatus.LatestVersion),
                    NullableBoolToDataValue(definitionStatus.IsUpToDate))
            });
    }

    /// <summary>
    /// Builds the definition part of the report from the active definition setting and the
    /// downloader's catalog.
    /// </summary>
    private DefinitionStatus CheckDefinitions(string rawInstalledVersion)
    {
        var installedVersion = AppSettings.ActiveDefinitionVersion;
        var catalog = definitionDownloader.GetCatalog();
        // Without a catalog, a warning is written and the latest version, up-to-date flag and
        // catalog stay null, so the all-versions view lists no definition rows.
        if (catalog is null)
        {
            outputWriter.WriteWarning(DefinitionCheckUnavailableMessage);
            return new DefinitionStatus(installedVersion, null, null, null, rawInstalledVersion);
        }

        // When no catalog entry suits this CLI, the installed version is used as latest; if that
        // is null too, IsUpToDate returns true.
        var latestVersion = DefinitionCatalogHelper.GetLatestVersion(catalog, rawInstalledVersion) ?? installedVersion;
        return new DefinitionStatus(
            installedVersion,
            latestVersion,
            DefinitionCatalogHelper.IsUpToDate(installedVersion, latestVersion),
            catalog,
            rawInstalledVersion);
    }

    /// <summary>
    /// Turns a comparison that has no result into a VersionCheckTerminalException with a fixed code
    /// and message, so the single-version check fails instead of reporting an unknown state.
    /// </summary>
    private static bool CompareVersions(string installedVersion, string latestVersion)
    {
        var comparison = VersionComparisonHelper.IsUpToDate(installedVersion, latestVersion);
        if (comparison is null)
        {
            throw new VersionCheckTerminalException(
                VersionComparisonUnavailableCode,
                VersionComparisonUnavailableMessage);
        }

        return comparison.Value;
    }

    /// <summary>
    /// Carries the installed CLI version so that each definition row can be tested for
    /// compatibility with it.
    /// </summary>
    private sealed record DefinitionStatus(
        string InstalledVersion,
        string? LatestVersion,
        bool? IsUpToDate,
        DefinitionCatalog? Catalog,
        string InstalledCliVersion);

    private const string VersionComparisonUnavailableCode = "VERSION_COMPARISON_UNAVAILABLE";
    private const string VersionComparisonUnavailableMessage = "Unable to compare installed and latest version. Please check manually by running 'belroro --version' and check manually at developer.devices.example.";
    /// <summary>
    /// Number of leading AllDefinitionsColumns shown in text output.
    /// </summary>
    private const int AllDefinitionsTextColumnCount = 3;
    private const string CliVersionsHeading = "CLI Versions";
    private const string DefinitionVersionsHeading = "Definition Versions";
    private const string CliUpdateAvailableMessage = "CLI update available";
    private const string DefinitionUpdateAvailableMessage = "Definition update available";
    private const string DefinitionCheckUnavailableMessage = "Unable to check for definition updates. Please check manually at developer.devices.example.";
    /// <summary>
    /// Column order in these arrays must match the value order in the TableRow constructors that
    /// use them.
    /// </summary>
    private static readonly string[] AllVersionsSummaryColumns = ["installedVersion", "latestVersion", "isUpToDate", "installedDefinitionVersion", "latestDefinitionVersion", "isDefinitionUpToDate"];
    private static readonly string[] AllVersionsColumns = ["version", "os", "architecture", "downloadUrl", "changelogUrl"];
    private static readonly string[] AllDefinitionsColumns = ["version", "minCliVersion", "released", "deviceInfoVersion", "propertiesVersion", "schemaVersion", "isLatest", "isCompatible"];

    /// <summary>
    /// A missing flag becomes a JSON null rather than false.
    /// </summary>
    private static object NullableBoolToDataValue(bool? value) =>
        value.HasValue ? new BooleanPropertyValue(value.Value) : JValue.CreateNull();

    /// <summary>
    /// Null, empty or whitespace strings become a JSON null value instead of a string.
    /// </summary>
    private static object StringToDataValue(string? value) =>
        string.IsNullOrWhiteSpace(value) ? JValue.CreateNull() : value;
}

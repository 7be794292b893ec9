/*
 * Configuration keys for service and help URLs; the colon separates section and key, e.g.
 * LatestJsonUrl inside section ApiUrls.
 */
namespace QuavaVia;

public static class RuntimeUrlSettingKeys
{
    public const string LatestJsonUrl = "ApiUrls:LatestJsonUrl";
    public const string FirmwareBaseUrl = "ApiUrls:FirmwareBaseUrl";
    public const string DefinitionsLatestJsonUrl = "ApiUrls:DefinitionsLatestJsonUrl";
    public const string TelemetryEndpointUrl = "ApiUrls:TelemetryEndpointUrl";
    public const string VersionChangelogUrl = "HelpUrls:VersionChangelogUrl";
    public const string PropertyReferenceUrl = "HelpUrls:PropertyReferenceUrl";
    public const string CliHelpUrl = "HelpUrls:CliHelpUrl";
}

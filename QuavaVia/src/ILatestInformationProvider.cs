/*
 * Parses latest-version JSON into a document, then extracts its version, download URL and version
 * catalog.
 */
using System.Text.Json;

namespace QuavaVia;

public interface ILatestInformationProvider
{
    JsonDocument ParseLatestVersionJson(string jsonContent);
    string GetVersion(JsonDocument jsonDocument);
    string GetDownloadUrl(JsonDocument jsonDocument);
    IReadOnlyList<VersionCatalogEntry> GetVersionCatalog(JsonDocument jsonDocument);
}

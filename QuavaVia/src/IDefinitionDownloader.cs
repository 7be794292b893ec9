/*
 * Contract for fetching definition bundles by optional version and reading their catalog.
 */
namespace QuavaVia;

public interface IDefinitionDownloader
{
    bool DownloadDefinition(string? version, string? destinationPath = null);
    DefinitionCatalog? GetCatalog();
}

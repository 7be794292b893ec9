/*
 * Records listing one version and its download URLs per OS and architecture.
 */
namespace QuavaVia;

public sealed record VersionDownloadTarget(
    string Os,
    string Architecture,
    string DownloadUrl);

public sealed record VersionCatalogEntry(
    string Version,
    IReadOnlyList<VersionDownloadTarget> Targets);

/*
 * Picks the newest device definition version that suits the installed CLI, and decides whether the
 * installed definition is current.
 */
namespace QuavaVia;

internal static class DefinitionCatalogHelper
{
    internal static string? GetLatestVersion(DefinitionCatalog catalog, string installedCliVersion)
    {
        if (catalog.Versions is null)
        {
            return null;
        }

        // The catalog's pinned Version wins if it exists in Versions and targets this CLI.
        // Otherwise the compatible entry with the latest ReleasedUtc is used, or null when none is
        // compatible.
        if (catalog.Version is not null
            && catalog.Versions.TryGetValue(catalog.Version, out var latest)
            && DefinitionInstaller.IsSameCliTarget(latest.MinCliVersion, installedCliVersion))
        {
            return catalog.Version;
        }

        return catalog.Versions
            .Where(v => DefinitionInstaller.IsSameCliTarget(v.Value.MinCliVersion, installedCliVersion))
            .OrderByDescending(v => v.Value.ReleasedUtc)
            .Select(v => v.Key)
            .FirstOrDefault();
    }

    /// <summary>
    /// When no latest version is known, the installed definition counts as up to date.
    /// </summary>
    internal static bool? IsUpToDate(string installedDefinitionVersion, string? latestDefinitionVersion) =>
        latestDefinitionVersion is null
            ? true
            : VersionComparisonHelper.IsUpToDate(installedDefinitionVersion, latestDefinitionVersion);
}

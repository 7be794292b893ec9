/*
 * Compares version strings as semantic versions after normalizing them to exactly three numeric
 * parts. Returns null when either input is blank or cannot be parsed.
 */
using System;
using System.Linq;
using NuGet.Versioning;

namespace QuavaVia;

public static class VersionComparisonHelper
{
    public static bool? IsUpToDate(string installedVersion, string latestVersion)
    {
        if (string.IsNullOrWhiteSpace(installedVersion) ||
            string.IsNullOrWhiteSpace(latestVersion))
        {
            return null;
        }

        // The TryParse results are ignored, and a failed parse shows up as null in the check
        // below.
        SemanticVersion.TryParse(NormalizeVersion(installedVersion), out var installed);
        SemanticVersion.TryParse(NormalizeVersion(latestVersion), out var latest);

        if (installed == null || latest == null)
            return null;

        // An equal or newer installed version counts as up to date. For example, installed "v2.1"
        // becomes 2.1.0 and equals latest 2.1.0.
        return installed >= latest;
    }

    internal static string NormalizeVersion(string version)
    {
        if (version.StartsWith("v", StringComparison.OrdinalIgnoreCase))
            version = version.Substring(1);

        // Build metadata is split off first, so a '-' inside it is not taken as a prerelease
        // marker.
        var buildMetadataIndex = version.IndexOf('+');
        var buildMetadata = string.Empty;

        if (buildMetadataIndex >= 0)
        {
            buildMetadata = version.Substring(buildMetadataIndex);
            version = version.Substring(0, buildMetadataIndex);
        }

        var prereleaseIndex = version.IndexOf('-');
        var prerelease = string.Empty;

        if (prereleaseIndex >= 0)
        {
            prerelease = version.Substring(prereleaseIndex);
            version = version.Substring(0, prereleaseIndex);
        }

        var core = version.Split('.');

        if (core.Length > 3)
            core = new[] { core[0], core[1], core[2] };

        // Missing parts are padded with zeros, so "1" becomes 1.0.0.
        while (core.Length < 3)
            core = core.Concat(new[] { "0" }).ToArray();

        return string.Join(".", core) + prerelease + buildMetadata;
    }
}

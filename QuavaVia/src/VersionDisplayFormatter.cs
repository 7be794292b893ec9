/*
 * Formats a version for display as plain Major.Minor.Patch, without prerelease or build tags.
 * Blank or unparsable input is returned unchanged.
 */
using NuGet.Versioning;

namespace QuavaVia;

public static class VersionDisplayFormatter
{
    public static string ToSemanticVersion(string? version)
    {
        if (string.IsNullOrWhiteSpace(version))
            return version ?? string.Empty;

        if (!SemanticVersion.TryParse(
                VersionComparisonHelper.NormalizeVersion(version),
                out SemanticVersion? parsed) ||
            parsed is null)
        {
            return version;
        }

        // For example, "v1.4-rc1" normalizes to 1.4.0-rc1 and is displayed as 1.4.0.
        var normalized = new SemanticVersion(
            parsed.Major,
            parsed.Minor,
            parsed.Patch);

        return normalized.ToNormalizedString();
    }
}

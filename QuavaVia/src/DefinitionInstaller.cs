/*
 * InstallDefinition first resolves the bundle path and the target folder and refuses a folder that
 * holds anything other than an earlier install. It then opens the bundle as a zip and checks that
 * DeviceInfo.xml and properties.json sit at its root. It also checks that the optional manifest's
 * minCliVersion fits the installed version. The bundle is extracted to a ".new" sibling folder,
 * its manifest checksums are checked there, and it is then swapped in through a ".old" backup.
 * Problems are written to the output writer and returned as false. The static readers return the
 * manifest's version and minCliVersion to other code, or null on any problem.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using NuGet.Versioning;
using System.Security.Cryptography;
using System.Text.Json;

namespace QuavaVia
{
    /// <summary>
    /// Installs a definition bundle into the default definitions directory, or into
    /// <c>FENLARIO_CLI_DEFINITION_PATH</c> when set. New directories are filled in a sibling folder
    /// first and then swapped in, so the old definitions stay in place if anything fails.
    /// </summary>
    public class DefinitionInstaller : IDefinitionInstaller
    {
        internal const string DeviceInfoFileName = "DeviceInfo.xml";
        internal const string PropertiesFileName = "properties.json";
        internal const string ManifestFileName = "manifest.json";
        private readonly IOutputWriter outputWriter;
        private readonly IInstalledVersionProvider installedVersionProvider;
        private readonly string defaultInstallDirectory;
        /// <summary>
        /// The default reads the environment variable on each install, so a change between calls is
        /// picked up.
        /// </summary>
        private readonly Func<string> definitionPathFromEnvironment;

        public DefinitionInstaller(IOutputWriter outputWriter, IInstalledVersionProvider installedVersionProvider)
            : this(outputWriter, installedVersionProvider, AppSettings.DefaultDefinitionDirectory, () => Environment.GetEnvironmentVariable("FENLARIO_CLI_DEFINITION_PATH"))
        {
        }

        /// <param name="definitionPathFromEnvironment">
        /// Returns the configured definition directory (<c>FENLARIO_CLI_DEFINITION_PATH</c>). Injected so
        /// tests do not depend on, and never mutate, the real environment.
        /// </param>
        internal DefinitionInstaller(IOutputWriter outputWriter, IInstalledVersionProvider installedVersionProvider, string defaultInstallDirectory, Func<string> definitionPathFromEnvironment)
        {
            this.outputWriter = outputWriter;
            this.installedVersionProvider = installedVersionProvider;
            this.defaultInstallDirectory = defaultInstallDirectory;
            this.definitionPathFromEnvironment = definitionPathFromEnvironment;
        }

        public bool InstallDefinition(string bundlePath)
        {
            // The path is trimmed and resolved against the current directory, so " defs.zip "
            // names defs.zip there.
            var fullPath = Path.GetFullPath(bundlePath.Trim(), Environment.CurrentDirectory);
            if (!File.Exists(fullPath))
            {
                outputWriter.WriteError($"Definition file not found: {fullPath}");
                return false;
            }

            var definitionPath = definitionPathFromEnvironment();
            // Trimming the trailing separator keeps the sibling names right: "/data/defs/" becomes
            // "/data/defs", so the staging folder is "/data/defs.new" and not a ".new" folder
            // inside it. The default directory is used as given.
            var installDirectory = !string.IsNullOrWhiteSpace(definitionPath)
                ? Path.TrimEndingDirectorySeparator(Path.GetFullPath(definitionPath.Trim(), Environment.CurrentDirectory))
                : defaultInstallDirectory;

            if (!IsReplaceable(installDirectory))
            {
                outputWriter.WriteError($"Cannot install definitions to '{installDirectory}': the folder is not empty and does not hold a previous definition install. Choose an empty or new folder.");
                return false;
            }

            var newDirectory = installDirectory + ".new";
            try
            {
                using (var archive = ZipFile.OpenRead(fullPath))
                {
                    // GetEntry matches exact entry names, so both files must sit at the zip's
                    // root; copies inside a subfolder count as missing.
                    var missingFiles = new[] { DeviceInfoFileName, PropertiesFileName }
                        .Where(name => archive.GetEntry(name) == null)
                        .ToArray();
                    if (missingFiles.Length > 0)
                    {
                        outputWriter.WriteError($"Invalid definition bundle '{fullPath}': missing {string.Join(", ", missingFiles)}");
                        return false;
                    }

                    // The version check reads the manifest from the archive before anything is
                    // extracted, so a refused bundle leaves the disk untouched.
                    if (!IsCliVersionSupported(archive))
                    {
                        return false;
                    }

                    // A staging folder left over from an earlier failed run is removed first,
                    // because ExtractToDirectory fails on files that already exist.
                    DeleteDirectoryIfExists(newDirectory);
                    archive.ExtractToDirectory(newDirectory);
                }

                // Checksums are checked against the extracted copies, so a failed check only
                // discards the staging folder.
                if (!VerifyManifest(newDirectory, Path.Combine(newDirectory, DeviceInfoFileName), Path.Combine(newDirectory, PropertiesFileName)))
                {
                    DeleteDirectoryIfExists(newDirectory);
                    return false;
                }

                ReplaceDirectory(newDirectory, installDirectory);
            }
            catch (InvalidDataException)
            {
                // ZipFile.OpenRead throws InvalidDataException when the file is not a zip archive.
                outputWriter.WriteError($"Invalid definition bundle '{fullPath}': not a zip file");
                return false;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                TryDeleteDirectory(newDirectory);
                outputWriter.WriteError($"Failed to install '{fullPath}' to '{installDirectory}': {exception.Message}");
                return false;
            }

            // The version is read from the manifest in the installed folder; a bundle with no
            // manifest, or with a non-string version, gets the message without a version.
            var installedVersion = ReadDefinitionVersion(installDirectory);
            outputWriter.WriteInformation(installedVersion != null
                ? $"Installed definition {installedVersion} to {installDirectory}"
                : $"Installed definitions to {installDirectory}");
            return true;
        }

        /// <summary>
        /// Example: a folder holding DeviceInfo.xml, properties.json and a readme file is accepted.
        /// A folder holding any subfolder, or only one of the two files, is refused.
        /// </summary>
        private static bool IsReplaceable(string directory)
        {
            if (!Directory.Exists(directory))
            {
                return true;
            }

            // Accept only empty folders or folders that hold a previous definition install.
            return !Directory.EnumerateFileSystemEntries(directory).Any()
                   || (!Directory.EnumerateDirectories(directory).Any()
                       && File.Exists(Path.Combine(directory, DeviceInfoFileName))
                       && File.Exists(Path.Combine(directory, PropertiesFileName)));
        }

        /// <summary>
        /// Moves the current folder aside to destination + ".old", moves the new folder into place,
        /// then removes the backup. If the second move fails while the backup exists and the
        /// destination is gone, the backup is moved back before the exception continues. A backup
        /// that cannot be deleted stays until the next replace clears it.
        /// </summary>
        private static void ReplaceDirectory(string source, string destination)
        {
            var backup = destination + ".old";
            DeleteDirectoryIfExists(backup);

            if (Directory.Exists(destination))
            {
                Directory.Move(destination, backup);
            }

            try
            {
                Directory.Move(source, destination);
            }
            catch when (Directory.Exists(backup) && !Directory.Exists(destination))
            {
                Directory.Move(backup, destination);
                throw;
            }

            TryDeleteDirectory(backup);
        }

        private static void DeleteDirectoryIfExists(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive: true);
            }
        }

        /// <summary>
        /// Swallows file-system and access errors, so failing to remove a leftover folder does not
        /// change the result of the install.
        /// </summary>
        private static void TryDeleteDirectory(string path)
        {
            try
            {
                DeleteDirectoryIfExists(path);
            }
            catch (Exception cleanupException) when (cleanupException is IOException || cleanupException is UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Honors the bundle's optional <c>minCliVersion</c>: the update is refused when the
        /// installed version cannot use the bundle.
        /// </summary>
        private bool IsCliVersionSupported(ZipArchive archive)
        {
            var manifestEntry = archive.GetEntry(ManifestFileName);
            if (manifestEntry == null)
            {
                return true; // bundles without a minCliVersion are accepted
            }

            string minCliVersion;
            SemanticVersion requiredVersion;
            try
            {
                using var manifestStream = manifestEntry.Open();
                using var manifest = JsonDocument.Parse(manifestStream);
                if (!manifest.RootElement.TryGetProperty("minCliVersion", out var element))
                {
                    return true;
                }

                // A non-string value is read as null, so it takes the invalid-minCliVersion path
                // below.
                minCliVersion = element.ValueKind == JsonValueKind.String ? element.GetString() : null;
            }
            // A manifest whose root is no object throws InvalidOperationException on lookup.
            catch (Exception exception) when (exception is JsonException || exception is InvalidOperationException)
            {
                outputWriter.WriteError($"Invalid definition bundle: {ManifestFileName} is not valid JSON");
                return false;
            }

            // A null value becomes an empty string here, which does not parse, so the bundle is
            // refused with this error.
            if (!SemanticVersion.TryParse(VersionComparisonHelper.NormalizeVersion(minCliVersion?.Trim() ?? string.Empty), out requiredVersion))
            {
                outputWriter.WriteError($"Invalid definition bundle: {ManifestFileName} has an invalid minCliVersion '{minCliVersion}'");
                return false;
            }

            string installedVersion;
            try
            {
                // If the installed version cannot be determined, it is taken as empty, and the
                // check below then refuses the bundle, naming "an unknown version".
                installedVersion = VersionDisplayFormatter.ToSemanticVersion(installedVersionProvider.GetInstalledVersion());
            }
            catch (VersionCheckTerminalException)
            {
                installedVersion = string.Empty;
            }

            // Only major, minor and patch are kept, so a required 1.7.4-beta is compared as 1.7.4.
            var minCliTarget = new SemanticVersion(requiredVersion.Major, requiredVersion.Minor, requiredVersion.Patch).ToNormalizedString();

            // Any result other than true, including null, refuses the bundle.
            if (VersionComparisonHelper.IsUpToDate(installedVersion, minCliTarget) != true)
            {
                var installedDescription = string.IsNullOrWhiteSpace(installedVersion) ? "an unknown version" : installedVersion;
                outputWriter.WriteError($"This definition bundle requires belroro {minCliTarget} or newer, but {installedDescription} is installed. Update belroro and try again.");
                return false;
            }

            // Being newer is not enough. With minCliVersion 1.7.4 and 1.8.0 installed, the first
            // check passes, but the minor version differs, so the bundle is refused as made for
            // 1.7.x.
            if (!IsSameCliTarget(minCliTarget, installedVersion))
            {
                outputWriter.WriteError($"This definition bundle is for belroro {ToCliTarget(minCliTarget)}, but {installedVersion} is installed, which would ignore it. Download a definition bundle for your belroro version.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the SHA-256 of the extracted DeviceInfo.xml and properties.json with
        /// components.deviceInfo.sha256 and components.properties.sha256. A missing manifest,
        /// components value, entry or string hash skips that check. Only a mismatch or an
        /// unreadable manifest fails.
        /// </summary>
        private bool VerifyManifest(string installDirectory, string deviceInfoPath, string propertiesPath)
        {
            var manifestPath = Path.Combine(installDirectory, ManifestFileName);
            if (!File.Exists(manifestPath))
            {
                return true;
            }

            try
            {
                using var manifest = JsonDocument.Parse(File.ReadAllText(manifestPath));
                if (!manifest.RootElement.TryGetProperty("components", out var components))
                {
                    return true;
                }

                foreach (var (component, filePath) in new (string Name, string Path)[]
                {
                    ("deviceInfo", deviceInfoPath),
                    ("properties", propertiesPath),
                })
                {
                    if (!components.TryGetProperty(component, out var entry)
                        || !entry.TryGetProperty("sha256", out var expected)
                        || expected.ValueKind != JsonValueKind.String)
                    {
                        continue;
                    }

                    // Both files exist here because the bundle was checked for both entries before
                    // extraction.
                    using var stream = File.OpenRead(filePath);
                    if (!string.Equals(Convert.ToHexString(SHA256.HashData(stream)), expected.GetString(), StringComparison.OrdinalIgnoreCase))
                    {
                        outputWriter.WriteError($"Checksum mismatch for {Path.GetFileName(filePath)} – the definition bundle appears to be corrupted. Please re-download it.");
                        return false;
                    }
                }
            }
            // A root, components value or entry that is no object throws InvalidOperationException.
            catch (Exception exception) when (exception is JsonException || exception is InvalidOperationException)
            {
                outputWriter.WriteError($"Invalid definition bundle: {ManifestFileName} is not valid JSON");
                return false;
            }

            return true;
        }

        internal static string ReadDefinitionVersion(string definitionDirectory)
        {
            return ReadManifestString(definitionDirectory, "version");
        }

        internal static string ReadMinCliVersion(string definitionDirectory)
        {
            return ReadManifestString(definitionDirectory, "minCliVersion");
        }

        /// <summary>
        /// True when <paramref name="minCliVersion"/> and <paramref name="installedVersion"/> share the
        /// same major and minor version. Unparseable versions are treated as compatible, to fail safe.
        /// </summary>
        internal static bool IsSameCliTarget(string minCliVersion, string installedVersion)
        {
            if (!TryParseVersion(minCliVersion, out var required) || !TryParseVersion(installedVersion, out var installed))
            {
                return true; // Cannot determine – fail safe
            }

            return required.Major == installed.Major && required.Minor == installed.Minor;
        }

        /// <summary>Formats a definition's pinned minCliVersion as the open-ended belroro target, e.g. 1.7.4 → "1.7.x".</summary>
        internal static string ToCliTarget(string version)
        {
            return TryParseVersion(version, out var parsed) ? $"{parsed.Major}.{parsed.Minor}.x" : version;
        }

        /// <summary>
        /// Null or whitespace input returns false without parsing and leaves parsed null.
        /// </summary>
        private static bool TryParseVersion(string version, out SemanticVersion parsed)
        {
            parsed = null;
            return !string.IsNullOrWhiteSpace(version)
                   && SemanticVersion.TryParse(VersionComparisonHelper.NormalizeVersion(version.Trim()), out parsed);
        }

        /// <summary>
        /// Returns null for a null directory, a missing manifest, or an absent or non-string
        /// property. It also returns null on read, parse, path or root-shape errors, so those
        /// failures are not thrown to callers.
        /// </summary>
        private static string ReadManifestString(string definitionDirectory, string propertyName)
        {
            if (definitionDirectory == null)
            {
                return null;
            }

            try
            {
                var manifestPath = Path.Combine(Path.GetFullPath(definitionDirectory), ManifestFileName);
                if (!File.Exists(manifestPath))
                {
                    return null;
                }

                using var manifest = JsonDocument.Parse(File.ReadAllText(manifestPath));
                return manifest.RootElement.TryGetProperty(propertyName, out var element) && element.ValueKind == JsonValueKind.String
                    ? element.GetString()
                    : null;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is JsonException || exception is ArgumentException || exception is InvalidOperationException)
            {
                return null;
            }
        }
    }
}

/*
 * Resolves a release from the JSON definition catalog, streams that release's bundle to disk, and
 * keeps the file only when its SHA-256 hash matches the catalog entry. Failures are written to the
 * output writer and returned as false rather than thrown, except for the deletion of a partly
 * written file.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Threading;

namespace QuavaVia
{
    /// <summary>
    /// Downloads definition bundles listed in the definition catalog and verifies their checksums.
    /// </summary>
    public class DefinitionDownloader : IDefinitionDownloader
    {
        /// <summary>
        /// Limits the catalog request separately from the client's own timeout, which the default
        /// constructor sets to ten minutes for bundle downloads.
        /// </summary>
        private static readonly TimeSpan CatalogTimeout = TimeSpan.FromSeconds(30);
        private readonly HttpClient httpClient;
        private readonly IOutputWriter outputWriter;

        public DefinitionDownloader(IOutputWriter outputWriter)
            : this(outputWriter, new HttpClient { Timeout = TimeSpan.FromMinutes(10) })
        {
        }

        public DefinitionDownloader(IOutputWriter outputWriter, HttpClient httpClient)
        {
            this.outputWriter = outputWriter;
            this.httpClient = httpClient;
        }

        /// <summary>Fetches the definition catalog, or returns null if it could not be retrieved.</summary>
        public DefinitionCatalog GetCatalog()
        {
            var catalogUrl = RuntimeUrlSettingsProvider.Current.DefinitionsLatestJsonUrl;
            try
            {
                using var cancellationTokenSource = new CancellationTokenSource(CatalogTimeout);
                // Any failure, including a timeout, a network error or malformed JSON, gives null,
                // which DownloadDefinition reports as not found.
                return httpClient.GetFromJsonAsync<DefinitionCatalog>(catalogUrl, cancellationTokenSource.Token).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool DownloadDefinition(string version, string destinationPath = null)
        {
            var notFound = $"Definition '{(string.IsNullOrWhiteSpace(version) ? "latest" : version.Trim())}' not found";
            var catalog = GetCatalog();
            try
            {
                // A blank version means the catalog's current version; a given version is trimmed
                // before lookup, so " 1.2 " finds the key "1.2".
                var resolvedVersion = !string.IsNullOrWhiteSpace(version)
                    ? version.Trim()
                    : catalog?.Version;

                if (string.IsNullOrWhiteSpace(resolvedVersion)
                    || catalog?.Versions == null
                    || !catalog.Versions.TryGetValue(resolvedVersion, out var release)
                    || string.IsNullOrWhiteSpace(release.Url))
                {
                    outputWriter.WriteError(notFound);
                    return false;
                }

                var definitionUri = new Uri(release.Url);
                using var response = httpClient.GetAsync(definitionUri).GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();

                // Without a destination, the file is named after the last segment of the URL path
                // and placed in the current directory; a URL ending in /files/defs-1.2.zip writes
                // defs-1.2.zip there.
                var fileName = destinationPath ?? Path.GetFullPath(Path.GetFileName(definitionUri.LocalPath), Environment.CurrentDirectory);
                try
                {
                    using var source = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult();
                    using var destination = File.Create(fileName);
                    source.CopyToAsync(destination).GetAwaiter().GetResult();
                }
                catch (UnauthorizedAccessException exUnauthorized)
                {
                    outputWriter.WriteError(exUnauthorized.Message);
                    return false;
                }
                catch (IOException)
                {
                    // A partly written bundle is removed before the failure is reported.
                    File.Delete(fileName);
                    // Rethrown to the outer handler, which reports it as a failed download.
                    throw;
                }

                // The computed hash is uppercase hex, so the comparison ignores case; a file that
                // does not match is deleted before returning false.
                if (!string.Equals(GetSha256(fileName), release.Sha256, StringComparison.OrdinalIgnoreCase))
                {
                    File.Delete(fileName);
                    outputWriter.WriteError("Checksum mismatch – downloaded file appears to be corrupted. Please re-download the file.");
                    return false;
                }

                outputWriter.WriteInformation(fileName);
                return true;
            }
            catch (Exception exception)
            {
                outputWriter.WriteError($"Definition download failed: {exception.Message}");
                return false;
            }
        }

        private static string GetSha256(string filePath)
        {
            using var stream = File.OpenRead(filePath);
            return Convert.ToHexString(SHA256.HashData(stream));
        }
    }
}

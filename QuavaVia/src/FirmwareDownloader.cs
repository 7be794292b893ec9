/*
 * Downloads one firmware release for a product id and version and checks its integrity. It first
 * fetches the release list from the runtime-configured base URL and picks the matching release. It
 * then streams that release's file to disk, either to a given path or to a name taken from the
 * response header. Finally it compares a Base64 MD5 of the file with the release's checksum and
 * deletes the file on mismatch. All failures are reported through the output writer and end in
 * false; no exception leaves DownloadFirmware.
 */
using System.Net.Http.Json;
using System.Security.Cryptography;

namespace QuavaVia
{
    public class FirmwareDownloader : IFirmwareDownloader
    {
        private readonly HttpClient httpClient;
        private readonly IOutputWriter outputWriter;

        public FirmwareDownloader(IOutputWriter outputWriter) : this(
            outputWriter,
            new HttpClient
            {
                Timeout = TimeSpan.FromMinutes(10)
            })
        {
        }

        /// <summary>
        /// The supplied client is used as-is for both the release-list request and the file
        /// download.
        /// </summary>
        public FirmwareDownloader(IOutputWriter outputWriter, HttpClient httpClient)
        {
            this.outputWriter = outputWriter;
            this.httpClient = httpClient;
        }

        public bool DownloadFirmware(string pid, string version, string? destinationPath = null)
        {
            string baseUrl = RuntimeUrlSettingsProvider.Current.FirmwareBaseUrl;
            string apiUrl = $"{baseUrl}/api/v1/firmware-releases/public/" + pid.Trim();

            try
            {
                var firmwareReleases = httpClient.GetFromJsonAsync<List<FirmwareRelease>>(apiUrl)
                    .GetAwaiter().GetResult();

                // Only the argument is trimmed, and the comparison is exact and case-sensitive. So
                // version " 1.2.3 " matches a FirmwareVersion of "1.2.3" but not "1.2.3 ". If the
                // list repeats a version, the first entry wins. A null list also ends up here as
                // "Firmware not found".
                var firmwareRelease = firmwareReleases?.FirstOrDefault(f => f.FirmwareVersion == version.Trim());
                if (firmwareRelease == null)
                {
                    this.outputWriter.WriteWarning("Firmware not found");
                    return false;
                }

                if (string.IsNullOrWhiteSpace(firmwareRelease.DownloadPath))
                {
                    this.outputWriter.WriteWarning("Firmware not found");
                    return false;
                }

                // Leading slashes are stripped so the join has exactly one slash. For example,
                // base "B" with DownloadPath "/files/x" gives "B/files/x".
                string downloadUrl = baseUrl + "/" + firmwareRelease.DownloadPath.TrimStart('/');

                // Stream response in case of big files
                using var response = this.httpClient.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead).Result;

                // A non-success status throws HttpRequestException, which the outer handler
                // reports as "Firmware download failed: ..." before any file is created.
                response.EnsureSuccessStatusCode();

                // Extract destination from the header unless there was a manual override
                string destination = destinationPath ?? GetDestinationPathFromResponse(response);

                try
                {

                    using (var input = response.Content.ReadAsStreamAsync().Result)
                    using (var output = File.Create(destination))
                    {
                            // File.Create truncates an existing file at the destination, so a
                            // previous download with the same name is overwritten.
                            input.CopyToAsync(output).Wait();
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    this.outputWriter.WriteError(ex.Message);
                    this.outputWriter.Flush();
                    return false; // Stop here on purpose
                }

                // The Base64 digest is compared ordinally with Md5Checksum, so the server must
                // publish the checksum in the same Base64 form; a hex string never matches.
                string md5 = GetMd5(destination);
                // The path is printed before the checksum check, so it appears even when the file
                // is about to be deleted.
                this.outputWriter.WriteInformation(destination);

                if (md5 != firmwareRelease.Md5Checksum)
                {
                    // The mismatched file is removed so a rerun of "config resolve" downloads it again.
                    File.Delete(destination);
                    this.outputWriter.WriteError("Checksum mismatch – downloaded file appears to be corrupted. Please re-download the file.");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // The .Result and .Wait calls wrap failures in AggregateException, and
                // GetBaseException unwraps to the innermost cause so the message names the real
                // error.
                string message = (ex as AggregateException)?.GetBaseException().Message ?? ex.Message;
                this.outputWriter.WriteError("Firmware download failed: " + message);
                this.outputWriter.Flush();
                return false;
            }
        }

        /// <summary>
        /// For example, a header filename of "\"../fw.jfp\"" becomes ../fw.jfp after trimming, then
        /// fw.jfp after GetFileName, and resolves to fw.jfp in the current directory. A bare ".."
        /// survives GetFileName, hence the explicit check.
        /// </summary>
        private static string GetDestinationPathFromResponse(HttpResponseMessage response)
        {
            // The header's filename parameter is taken without its quotes; Path.GetFileName drops
            // any directory part so the file lands in the current directory.
            string fileName = Path.GetFileName(response.Content.Headers.ContentDisposition?.FileName?.Trim('"'));
            if (string.IsNullOrWhiteSpace(fileName) || fileName == "." || fileName == "..")
            {
                throw new InvalidDataException("The server did not provide a usable file name.");
            }

            return Path.GetFullPath(fileName, Environment.CurrentDirectory);
        }

        private static string GetMd5(string filePath)
        {
            using(var md5 = MD5.Create())
            using (var stream = File.OpenRead(filePath))
            {
                return Convert.ToBase64String(md5.ComputeHash(stream));
            }
        }
    }
}

/*
 * Builds a "firmware" command with list, download and update subcommands. "list" fetches release
 * metadata as JSON over HTTP and prints it newest first, and "download" delegates to the firmware
 * downloader. "update" checks the product ID, the exclusion list and the file, and can run only a
 * pre-check against attached devices. Otherwise it shuts the SDK down, hands the file to the
 * firmware updater and maps the updater's integer result to a message. Handlers record a
 * CommandExecutedEvent first and, on their failure paths, a CommandFailedEvent, passing a numeric
 * code to the output writer's Flush.
 */
namespace QuavaVia
{
    using System;
    using System.Collections.Generic;
    using System.CommandLine;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Json;
    using RennoRo.Sdk.Core.Types;
    using QuavaVia.Commands;

    public class FirmwareCommand : ICommandModule
    {
        /// <summary>
        /// This name is shared by the executed and failed events of the update path, so they carry
        /// the same command name.
        /// </summary>
        private const string FirmwareUpdateCommandName = "firmware update";
        private readonly ITrackingService trackingService;
        private readonly IFirmwareUpdater firmwareUpdater;
        private readonly IOutputWriter outputWriter;
        private readonly ISdkService sdk;
        private readonly IFirmwareDownloader firmwareDownloader;
        /// <summary>
        /// One client per instance is reused for every list request, and the ten-minute timeout
        /// bounds how long a single request may wait.
        /// </summary>
        private readonly HttpClient httpClient = new HttpClient() { Timeout = TimeSpan.FromMinutes(10) };

        public FirmwareCommand(
            IFirmwareUpdater firmwareUpdater,
            ITrackingService trackingService,
            IOutputWriter outputWriter,
            ISdkService sdk,
            IFirmwareDownloader firmwareDownloader)
        {
            this.firmwareUpdater = firmwareUpdater;
            this.trackingService = trackingService;
            this.outputWriter = outputWriter;
            this.sdk = sdk;
            this.firmwareDownloader = firmwareDownloader;
        }


        public Command Create()
        {
            var firmwareCommand = new Command("firmware", "Update firmware on attached devices.");
            // The same pidOption instance is added to all three subcommands, and each subcommand
            // parses its own --pid from it.
            var pidOption = new Option<string>(
                    "--pid",
                    "Product ID of device (required)")
                { IsRequired = true };
            var firmwareVersionOption = new Option<string>(
                "--version",
                "Firmware Version (required)")
            { IsRequired = true };
            var firmwareFileOption = new Option<string>(
                    "--firmware-file",
                    "Firmware file path (required)")
                { IsRequired = true };

            var preCheckOnlyOption = new Option<bool>(
                "--check-only",
                "Check if firmware upgrade is possible in the current state.");

            // Region and tune region are hidden from help but still parsed; their text becomes a
            // number only later, through ParseIntOrNull.
            var region = new Option<string>(
            "--region",
            "Language pack region code: 1=EMEA/AU/NZ, 2=NA, 3=NA/Japan, 4=UK/APAC, 5=Korean, 6=EA/Oceania, 7=Global.")
            { IsRequired = false, IsHidden = true };

            var language = new Option<string>(
                "--language",
                "Language pack language code as a locale ID (LCID), decimal or hex (e.g. 0x0409=English (US)).")
            { IsRequired = false, IsHidden = false };

            var tuneregion = new Option<string>(
                "--tuneregion",
                "Tune pack region code: 1=EMEA/AU/NZ, 2=NA, 3=NA/Japan, 4=UK/APAC, 5=Korean, 6=EA/Oceania, 7=Global.")
            { IsRequired = false, IsHidden = true };

            var listFirmwareCommand = new Command("list", "List firmware versions available for download from vendor.example")
            {
            IsHidden = false,
            };
            listFirmwareCommand.AddOption(pidOption);
            listFirmwareCommand.SetHandler(ListFirmware, pidOption);
            firmwareCommand.AddCommand(listFirmwareCommand);
            var downloadFirmwareCommand = new Command("download", "Download firmware files from vendor.example")
            {
            IsHidden = false
            };
            downloadFirmwareCommand.AddOption(pidOption);
            downloadFirmwareCommand.AddOption(firmwareVersionOption);
            downloadFirmwareCommand.SetHandler(DownloadFirmware, pidOption, firmwareVersionOption);
            firmwareCommand.Add(downloadFirmwareCommand);
            var updateFirmwareCommand = new Command("update", "Update firmware on specified attached devices from locally stored firmware file.");
            updateFirmwareCommand.AddOption(pidOption);
            updateFirmwareCommand.AddOption(firmwareFileOption);
            updateFirmwareCommand.AddOption(region);
            updateFirmwareCommand.AddOption(language);
            updateFirmwareCommand.AddOption(tuneregion);
            updateFirmwareCommand.AddOption(preCheckOnlyOption);
            // The six options bind by position to UpdateFirmware's six parameters, so their order
            // here must match the method signature.
            updateFirmwareCommand.SetHandler(UpdateFirmware, pidOption, firmwareFileOption, region, language, tuneregion, preCheckOnlyOption);
            firmwareCommand.Add(updateFirmwareCommand);
            return firmwareCommand;
        }

        /// <summary>
        /// Blank input gives null, so the updater gets no value. "0x0409" parses as hex to 1033 and
        /// "1033" as decimal. Other text throws a format exception, which UpdateFirmware reports.
        /// </summary>
        private static int? ParseIntOrNull(string input) => string.IsNullOrWhiteSpace(input) ? null : input.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt32(input, 16) : int.Parse(input);

        /// <summary>
        /// The checks run in this order: PID, exclusion list, file presence, then either the
        /// check-only branch or the real update.
        /// </summary>
        private void UpdateFirmware(string pid, string path, string region, string language, string tuneRegion, bool checkOnly)
        {
            trackingService.TrackEvent(new CommandExecutedEvent(FirmwareUpdateCommandName, new Dictionary<string, string>
                {
                    { "pid", pid },
                    { "path", path },
                    { "region", region ?? string.Empty },
                    { "language", language ?? string.Empty },
                    { "tuneRegion", tuneRegion ?? string.Empty },
                    { "checkOnly", checkOnly.ToString() }
                }));

            // TryParse sets validPid to 0 when pid is not a plain decimal integer, for example
            // "0x1A" or "abc".
            int validPid = 0;
            if (!int.TryParse(pid, out validPid))
            {
                var  msg = "Invalid PID (decimal): " + pid;
                trackingService.TrackEvent(new CommandFailedEvent(FirmwareUpdateCommandName, msg));
                this.outputWriter.WriteError(msg);
                this.outputWriter.Flush(100);
            }

            // The set is matched against the parsed integer, so "0042" and "42" hit the same
            // entry.
            if (ConfigurationManager.Blacklist.Contains(validPid))
            {
                var msg = $"Firmware updates for this device (PID {pid}) are not supported through BelroRo. For legacy devices, please install and use Fenlario Direct instead.";
                trackingService.TrackEvent(new CommandFailedEvent(FirmwareUpdateCommandName, msg));
                this.outputWriter.WriteError(msg);
                this.outputWriter.Flush(100);
            }

            // File.Exists returns false for a directory and for a path the process cannot check,
            // so both cases are reported as an invalid firmware file.
            if (!System.IO.File.Exists(path))
            {
                var msg = "Invalid firmware file : " + path;
                trackingService.TrackEvent(new CommandFailedEvent(FirmwareUpdateCommandName, msg));
                this.outputWriter.WriteError(msg);
                this.outputWriter.Flush(100);
            }

            if (checkOnly)
            {
                // Result blocks this synchronous handler until the device list arrives, and the
                // lookup compares the parsed integer PID with each device's ProductId.
                if (!sdk.ListDevices().Result.Any(d => validPid == d.ProductId))
                {
                    var msg = "Device '" + pid + "' not found";
                    trackingService.TrackEvent(new CommandFailedEvent(FirmwareUpdateCommandName, msg));
                    this.outputWriter.WriteError(msg);
                    this.outputWriter.Flush(100);
                }

                // PreCheckFirmware parses pid again and writes its own pass/fail table and Flush
                // code.
                PreCheckFirmware(pid, path);

                trackingService.Flush();
                // The tracker is flushed first because Environment.Exit ends the process at once
                // with the success code, so a check-only run never reaches the update below.
                Environment.Exit((int)ExitCode.Success);
            }

            // With no updater injected, the method stops here and writes nothing more.
            if (firmwareUpdater == null)
            {
                return;
            }

            // Region and language codes are read before the SDK is shut down, so bad text ends
            // with a clear error.
            int? regionCode = null, languageCode = null, tuneRegionCode = null;
            try
            {
                (regionCode, languageCode, tuneRegionCode) = (ParseIntOrNull(region), ParseIntOrNull(language), ParseIntOrNull(tuneRegion));
            }
            catch (Exception exception) when (exception is FormatException || exception is OverflowException)
            {
                var msg = $"Invalid region, language or tune region: {exception.Message}";
                trackingService.TrackEvent(new CommandFailedEvent(FirmwareUpdateCommandName, msg));
                outputWriter.WriteError(msg);
                outputWriter.Flush(100);
            }

            outputWriter.WriteWarning("WARNING: Interrupting this command (e.g. with Ctrl+C) may result in corrupted data or partial changes.");
            outputWriter.WriteWarning("Let the command finish fully to ensure a safe and complete execution.");
            outputWriter.WriteInformation($"Updating firmware '{path}' for device '{pid}'");
            // With diagnostics enabled, the updater gets a log named fwu.txt in the configured log
            // folder; otherwise it gets null.
            var logConfig = AppSettings.DiagnosticsEnabled ? new LogConfiguration("fwu.txt", AppSettings.LogFileFolder) : null;

            // After this shutdown the method uses only the updater, the writer and the tracker,
            // not the SDK.
            sdk.Shutdown();
            var exitCode = firmwareUpdater.UpdateFirmware(validPid, path, regionCode, languageCode, tuneRegionCode, logConfig);

            // 0 means the firmware was applied and 22 means it was already up to date, which is
            // only a warning. Any other value is tracked and printed with ErrorMessageHelper's
            // text, and is itself passed to Flush, so a result of 5 flushes with 5.
            if (exitCode == 0)
            {
                outputWriter.WriteInformation($"Successfully applied firmware '{path}' to device '{pid}'");
            }
            else if (exitCode == 22)
            {
                outputWriter.WriteWarning("Skipping firmware update. The device '" + pid + "' firmware is already up to date.");
            }
            else
            {
                var msg = $"Failed to apply firmware '{path}' to device '{pid}'.";
                trackingService.TrackEvent(new CommandFailedEvent(FirmwareUpdateCommandName, msg));
                outputWriter.WriteError(msg);
                outputWriter.WriteError($"Exit code: {exitCode}. Message: {ErrorMessageHelper.Get(exitCode)}");
                this.outputWriter.Flush(exitCode);
            }
        }

        private void DownloadFirmware(string pid, string version)
        {
            // The version is recorded as given, with no empty-string substitution; the option is
            // required, so the parser supplies it.
            trackingService.TrackEvent(new CommandExecutedEvent("firmware download", new Dictionary<string, string>
                {
                    { "pid", pid },
                    { "version", version }
                }));

            // A failed download (not found, or a checksum that does not match) ends with exit code 120.
            if (!firmwareDownloader.DownloadFirmware(pid, version, null))
            {
                trackingService.TrackEvent(new CommandFailedEvent("firmware download", "Firmware download failed."));
                this.outputWriter.Flush(120);
            }
        }

        /// <summary>
        /// Called only from UpdateFirmware's check-only branch, after the device lookup there.
        /// </summary>
        private void PreCheckFirmware(string pid, string path)
        {
            outputWriter.WriteInformation($"Pre-checking firmware '{path}' for device '{pid}'");

            if (firmwareUpdater == null)
            {
                return;
            }

            if (!int.TryParse(pid, out var validPid))
            {
                var msg = "Invalid PID (decimal): " + pid;
                trackingService.TrackEvent(new CommandFailedEvent("firmware precheck", msg));
                this.outputWriter.WriteError(msg);
                this.outputWriter.Flush(100);
                return;
            }

            // ToArray reads the conditions once, so Any, foreach and First below all see the same
            // codes.
            var errorCodes = firmwareUpdater.CheckPreConditions(validPid, path).ToArray();
            var rows = new List<TableRow>();

            // If any code is non-zero, every code gets a row, zeros included, and Flush gets the
            // first failing code: codes [0, 7, 3] give three rows and Flush(7).
            if (errorCodes.Any(code => code != (int)ExitCode.Success))
            {
                foreach (var code in errorCodes)
                {
                    rows.Add(new TableRow(pid, path, false, code, ErrorMessageHelper.Get(code)));
                }

                outputWriter.WriteData(new[] { "PID", "Firmware", "Pass", "Exit Code", "Error Message" }, rows);
                this.outputWriter.Flush(errorCodes.First(code => code != (int)ExitCode.Success));
                return;
            }

            // When every check passes, a single three-column row is written with Pass set to true.
            rows.Add(new TableRow(pid, path, true));
            outputWriter.WriteData(new[] { "PID", "Firmware", "Pass" }, rows);

            this.outputWriter.Flush((int)ExitCode.Success);
        }

        private void ListFirmware(string pid)
        {
            trackingService.TrackEvent(new CommandExecutedEvent("firmware list", new Dictionary<string, string>
                {
                    { "pid", pid }
                }));

            // pid is trimmed before it is appended, so " 1234 " and "1234" request the same path.
            string url = RuntimeUrlSettingsProvider.Current.FirmwareBaseUrl + @"/api/v1/firmware-releases/public/" + pid.Trim();

            try
            {
                // GetFromJsonAsync throws on a non-success status or on JSON that cannot be read,
                // and the catch below reports any such failure as "Firmware not found.".
                var firmwareReleases = httpClient.GetFromJsonAsync<List<FirmwareRelease>>(url).GetAwaiter().GetResult();

                // A JSON null body deserializes to null and ends the command with no output.
                if (firmwareReleases == null)
                {
                    return;
                }

                outputWriter.WriteInformation($"Firmware versions available for download from vendor.example");
                var rows = new List<TableRow>();

                // Releases are ordered newest first by ReleaseDate, and the size is the kilobyte
                // count followed by " KB", so 512 is shown as "512 KB".
                foreach (var release in firmwareReleases.OrderByDescending(f => f.ReleaseDate))
                {
                    rows.Add(new TableRow(pid, release.FirmwareVersion, release.ReleaseDate, release.SizeInKilobytes.ToString() + " KB"));
                }

                outputWriter.WriteData(new[] { "PID", "FirmwareVersion", "Release Date", "Size" }, rows);
            }
            catch (Exception)
            {
                outputWriter.WriteError($"Firmware not found.");
                this.outputWriter.Flush(100);
            }
        }
    }
}

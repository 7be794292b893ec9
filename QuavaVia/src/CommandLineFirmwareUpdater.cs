/*
 * Runs an external firmware updater executable as a child process to check preconditions, register
 * a custom DeviceInfo file and flash firmware, and returns its exit codes to callers. Each run is
 * created by CreateFirmwareUpdaterProcess, which clears the shared stdout buffer, and then run by
 * ExecuteAndWaitForExit, which streams output and raises the progress event with the exit code.
 * The platform options decide how arguments are passed. With a device-info flag, arguments go into
 * ArgumentList and the custom file is appended to each call. Without one, arguments are built as a
 * single quoted string and the custom file is registered beforehand in a separate run.
 * PrepareCustomDeviceInfo runs before the main process in both public entry points, and a nonzero
 * result from it stops the call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace QuavaVia
{
    internal sealed class CommandLineFirmwareUpdater : IFirmwareUpdater
    {
        /// <summary>
        /// Collects every stdout line of the current run with no line separators between them; it
        /// is cleared whenever a process is created, so it only holds the latest run.
        /// </summary>
        private readonly StringBuilder _stdOutBuffer;
        private readonly IOutputWriter _outputWriter;
        private readonly FirmwareUpdaterPlatformOptions _platformOptions;
        private readonly Func<string> _customDeviceFilePathProvider;
        /// <summary>
        /// True only while UpdateFirmware runs its update processes; while it is set, each stdout
        /// line is also raised as a progress event, so precondition checks and DeviceInfo
        /// registration report no line progress.
        /// </summary>
        private bool _isUpdating;
        /// <summary>
        /// Returned instead of running the updater when a configured custom DeviceInfo file does
        /// not exist on disk.
        /// </summary>
        internal const int DeviceInfoFileNotFoundExitCode = 20;

        public event FirmwareUpdaterProgressEventHandler? FirmwareUpdaterProgressChanged;

        public CommandLineFirmwareUpdater(IOutputWriter outputWriter, FirmwareUpdaterPlatformOptions platformOptions, Func<string>? customDeviceFilePathProvider = null)
        {
            _stdOutBuffer = new StringBuilder();
            _outputWriter = outputWriter;
            _platformOptions = platformOptions;
            // When no provider is injected, the custom DeviceInfo path is read from AppSettings on
            // each call, not once at construction.
            _customDeviceFilePathProvider = customDeviceFilePathProvider ?? (() => AppSettings.CustomDeviceFilePath);
        }
		public void Exit()
		{
			// Do nothing
		}
        /// <summary>
        /// Returns an empty sequence when the updater exits with 0. Otherwise it returns the codes
        /// listed in the updater's JSON output, or the raw exit code alone when that output cannot
        /// be used. A failed DeviceInfo step returns its code as the only element without starting
        /// the check.
        /// </summary>
        public IEnumerable<int> CheckPreConditions(int pid, string firmwarePath)
        {
            var customDeviceFilePathResult = PrepareCustomDeviceInfo(out var customDeviceFilePath);
            if (customDeviceFilePathResult != 0)
            {
                return new[] { customDeviceFilePathResult };
            }

            using var fwUpdaterProcess = CreateFirmwareUpdaterProcess();
            var outputBuilder = new StringBuilder();
            var standardError = new StringBuilder();
            // This handler and the class's own stdout handler both receive each line; this one
            // keeps the line breaks so the whole output can be parsed as one JSON document.
            fwUpdaterProcess.OutputDataReceived += (_, e) =>
            {
                if (e.Data != null)
                {
                    outputBuilder.AppendLine(e.Data);
                }
            };

            // With a device-info flag, each argument goes into ArgumentList and the runtime quotes
            // it; the string path below quotes only the firmware path itself.
            if (_platformOptions.DeviceInfoArgumentFlag != null)
            {
                PopulatePreConditionsArgumentList(fwUpdaterProcess.StartInfo.ArgumentList, pid, firmwarePath, customDeviceFilePath);
            }
            else
            {
                fwUpdaterProcess.StartInfo.Arguments = BuildPreConditionsArguments(pid, firmwarePath);
            }

            // Passing standardError keeps the stderr lines for the failure messages below; other
            // runs read stderr but discard it.
            ExecuteAndWaitForExit(fwUpdaterProcess, standardError);

            if (fwUpdaterProcess.ExitCode == 0)
            {
                return Enumerable.Empty<int>();
            }

            var output = outputBuilder.ToString();
            // Example: with exit code 3 and stdout {"exitCodes":[5,0]}, the result is [5,0]. With
            // stdout that is not JSON, or that lists only zeros, the result is [3] after stdout
            // and stderr are logged.
            if (TryParsePreconditionExitCodes(output, out var exitCodesArray))
            {
                return exitCodesArray;
            }

            _outputWriter.WriteError($"Firmware updater precondition check failed (exit code {fwUpdaterProcess.ExitCode}); no usable JSON exitCodes were returned.");
            if (!string.IsNullOrWhiteSpace(output))
            {
                _outputWriter.WriteError("Firmware updater stdout: " + output.Trim());
            }

            if (standardError.Length > 0)
            {
                _outputWriter.WriteError("Firmware updater stderr: " + standardError.ToString().Trim());
            }

            return new[] { fwUpdaterProcess.ExitCode };
        }

        /// <summary>
        /// Succeeds only when the output is a JSON object whose exitCodes array holds nothing but
        /// 32-bit integers, at least one of them nonzero; zeros in an accepted list are kept. Empty
        /// output, an empty array, a value such as 1.5 or 3000000000, and malformed JSON all give
        /// false with an empty array.
        /// </summary>
        private static bool TryParsePreconditionExitCodes(string output, out int[] exitCodes)
        {
            exitCodes = Array.Empty<int>();

            try
            {
                // Empty or whitespace-only output also ends here, because JsonDocument.Parse
                // rejects it with a JsonException.
                using var document = JsonDocument.Parse(output);
                if (document.RootElement.ValueKind != JsonValueKind.Object
                    || !document.RootElement.TryGetProperty("exitCodes", out var exitCodesElement)
                    || exitCodesElement.ValueKind != JsonValueKind.Array)
                {
                    return false;
                }

                var exitCodeList = new List<int>();
                foreach (var element in exitCodesElement.EnumerateArray())
                {
                    if (element.ValueKind != JsonValueKind.Number || !element.TryGetInt32(out var exitCode))
                    {
                        return false;
                    }

                    exitCodeList.Add(exitCode);
                }

                // Returning false for an all-zero list makes the caller fall back to the process's
                // own nonzero exit code.
                if (!exitCodeList.Any(code => code != 0))
                {
                    return false;
                }

                exitCodes = exitCodeList.ToArray();
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the updater's exit code, a nonzero code from the DeviceInfo step, or -1 when an
        /// exception stops the run before any exit code is read. Exit code 41 triggers one retry
        /// with protocol 13 after a three-minute pause, and the retry's code replaces the first
        /// one.
        /// </summary>
        public int UpdateFirmware(int pid, string firmwarePath, int? region, int? language, int? tuneRegion, LogConfiguration logConfiguration)
        {
            var exitCode = -1;
            try
            {
                var customDeviceFilePathResult = PrepareCustomDeviceInfo(out var customDeviceFilePath);
                if (customDeviceFilePathResult != 0)
                {
                    return customDeviceFilePathResult;
                }

                // Set after the DeviceInfo step so that only the update runs stream line progress;
                // the finally block clears it even when an exception escapes.
                _isUpdating = true;
                using var fwUpdaterProcess = CreateFirmwareUpdaterProcess();
                if (_platformOptions.DeviceInfoArgumentFlag != null)
                {
                    PopulateUpdateArgumentList(fwUpdaterProcess.StartInfo.ArgumentList, pid, firmwarePath, region, language, tuneRegion, logConfiguration, customDeviceFilePath, useProtocol13: false);
                }
                else
                {
                    // The string path passes an empty device-info argument because, without a
                    // flag, PrepareCustomDeviceInfo has already registered the custom file.
                    var logArgument = _platformOptions.BuildLogArgument(logConfiguration);
                    var regionArgument = BuildOptionalArgument("region", region);
                    var languageArgument = BuildOptionalHexArgument("lang", language);
                    var tuneRegionArgument = BuildOptionalArgument("tuneregion", tuneRegion);
                    fwUpdaterProcess.StartInfo.Arguments = BuildUpdateArguments(pid, firmwarePath, regionArgument, languageArgument, tuneRegionArgument, logArgument, string.Empty, useProtocol13: false);
                }
                ExecuteAndWaitForExit(fwUpdaterProcess);
                // exitCode stays -1 until this point, so a failure while starting or waiting
                // leaves -1 as the result.
                exitCode = fwUpdaterProcess.ExitCode;

                // 41: USB Mass Storage Device disabled
                if(exitCode == 41)
                {
                    _outputWriter.WriteWarning("USB Mass Storage Device disabled. Retrying with protocol 13. Do not interrupt — this may take up to an hour to complete");
                    // The pause blocks the calling thread for three minutes before the second
                    // process is created; the retry then leaves out the download flag and adds
                    // -protocol 13.
                    Thread.Sleep(TimeSpan.FromMinutes(3));

                    using var retryProcess = CreateFirmwareUpdaterProcess();
                    if (_platformOptions.DeviceInfoArgumentFlag != null)
                    {
                        PopulateUpdateArgumentList(retryProcess.StartInfo.ArgumentList, pid, firmwarePath, region, language, tuneRegion, logConfiguration, customDeviceFilePath, useProtocol13: true);
                    }
                    else
                    {
                        var retryLogArgument = _platformOptions.BuildLogArgument(logConfiguration);
                        var retryRegionArgument = BuildOptionalArgument("region", region);
                        var retryLanguageArgument = BuildOptionalHexArgument("lang", language);
                        var retryTuneRegionArgument = BuildOptionalArgument("tuneregion", tuneRegion);
                        retryProcess.StartInfo.Arguments = BuildUpdateArguments(pid, firmwarePath, retryRegionArgument, retryLanguageArgument, retryTuneRegionArgument, retryLogArgument, string.Empty, useProtocol13: true);
                    }
                    ExecuteAndWaitForExit(retryProcess);
                    exitCode = retryProcess.ExitCode;
                }
            }
            catch (Exception exception)
            {
                // The exception message is reported and 130 is passed to Flush, but the method
                // still returns the local exitCode, which is -1 or the code already read.
                _outputWriter.WriteError(exception.Message);
                _outputWriter.Flush(exitCode: 130);
            }
            finally
            {
                _isUpdating = false;
            }

            return exitCode;
        }

        /// <summary>
        /// Returns 0 with a null path when nothing is configured. With a device-info flag, it
        /// returns 0 and the full path for the caller to append. A configured file that is missing
        /// gives 20 and an error. Otherwise the result is the exit code of the registration run.
        /// </summary>
        private int PrepareCustomDeviceInfo(out string? customDeviceFilePath)
        {
            customDeviceFilePath = null;

            var configuredPath = _customDeviceFilePathProvider();
            // Null or an empty string means "not configured".
            if (string.IsNullOrEmpty(configuredPath))
            {
                return 0;
            }

            // Relative paths are resolved against the current directory, so the path given to the
            // updater is absolute.
            var fullPath = Path.GetFullPath(configuredPath);
            if (!File.Exists(fullPath))
            {
                _outputWriter.WriteError($"Custom DeviceInfo file '{fullPath}' from FENLARIO_CLI_DEFINITION_PATH does not exist.");
                return DeviceInfoFileNotFoundExitCode;
            }

            if (_platformOptions.DeviceInfoArgumentFlag != null)
            {
                customDeviceFilePath = fullPath;
                return 0;
            }

            return AddCustomDeviceInfo(fullPath);
        }

        /// <summary>
        /// If the store directory already holds an identical file, it warns and returns 0 without
        /// running the updater. Otherwise it runs the updater with -addupdateinfo and returns that
        /// exit code, where 0 means the file was accepted. With no store directory configured, the
        /// file is registered again on every call.
        /// </summary>
        private int AddCustomDeviceInfo(string fullPath)
        {
            var updateInfoStoreDirectory = _platformOptions.UpdateInfoStoreDirectory;
            if (updateInfoStoreDirectory != null && FirmwareUpdateInfoStore.ContainsIdenticalFile(updateInfoStoreDirectory, fullPath))
            {
                _outputWriter.WriteWarning($"Custom DeviceInfo file '{fullPath}' is already registered with the firmware updater.");
                return 0;
            }

            _outputWriter.WriteWarning($"Passing custom DeviceInfo file '{fullPath}' to the firmware updater.");
            using var fwUpdaterProcess = CreateFirmwareUpdaterProcess();
            fwUpdaterProcess.StartInfo.ArgumentList.Add("-addupdateinfo");
            fwUpdaterProcess.StartInfo.ArgumentList.Add(fullPath);
            ExecuteAndWaitForExit(fwUpdaterProcess);

            if (fwUpdaterProcess.ExitCode != 0)
            {
                _outputWriter.WriteError($"Firmware updater rejected custom DeviceInfo file '{fullPath}' (exit code {fwUpdaterProcess.ExitCode}).");
            }

            return fwUpdaterProcess.ExitCode;
        }

        /// <summary>
        /// Builds the check arguments as separate items; the pid is written in lowercase hex
        /// without a prefix, so 4660 becomes 1234. The device-info pair is added only when the
        /// platform has a flag and a path was resolved.
        /// </summary>
        internal void PopulatePreConditionsArgumentList(Collection<string> argumentList, int pid, string firmwarePath, string? customDeviceFilePath)
        {
            argumentList.Add("-firmwareZip");
            argumentList.Add(firmwarePath);
            argumentList.Add("-p");
            argumentList.Add($"{pid:x}");
            argumentList.Add("-check-preconditions");
            if (_platformOptions.IncludeJsonFormatForPreconditions)
            {
                argumentList.Add("-format");
                argumentList.Add("json");
            }
            if (_platformOptions.DeviceInfoArgumentFlag != null && customDeviceFilePath != null)
            {
                argumentList.Add(_platformOptions.DeviceInfoArgumentFlag);
                argumentList.Add(customDeviceFilePath);
            }
        }

        /// <summary>
        /// Argument order is: firmware, pid in lowercase hex, optional -d (first attempt only) and
        /// -e, region, language, tune region, the split log argument, protocol, then the
        /// device-info pair.
        /// </summary>
        internal void PopulateUpdateArgumentList(Collection<string> argumentList, int pid, string firmwarePath, int? region, int? language, int? tuneRegion, LogConfiguration logConfiguration, string? customDeviceFilePath, bool useProtocol13)
        {
            argumentList.Add("-f");
            argumentList.Add(firmwarePath);
            argumentList.Add("-p");
            argumentList.Add($"{pid:x}");
            if (_platformOptions.IncludeDownloadFlagForInitialUpdate && !useProtocol13)
            {
                argumentList.Add("-d");
            }
            if (_platformOptions.IncludeExitErrorFlagWhenNoUpdateAttempted)
            {
                argumentList.Add("-e");
            }
            if (region != null)
            {
                argumentList.Add("-region");
                // Region and tune region are written as invariant decimal digits, so the current
                // culture cannot change them.
                argumentList.Add(region.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (language != null)
            {
                argumentList.Add("-lang");
                // Language is formatted as uppercase hex padded to four digits with a 0x prefix,
                // so 1033 becomes 0x0409.
                argumentList.Add($"0x{language:X4}");
            }
            if (tuneRegion != null)
            {
                argumentList.Add("-tuneregion");
                argumentList.Add(tuneRegion.Value.ToString(CultureInfo.InvariantCulture));
            }
            var logArgument = _platformOptions.BuildLogArgument(logConfiguration);
            if (!string.IsNullOrWhiteSpace(logArgument))
            {
                // The log argument is split on spaces into separate items, so a value such as
                // "-log debug" becomes "-log" and "debug".
                foreach (var logArgumentPart in logArgument.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    argumentList.Add(logArgumentPart);
                }
            }
            if (useProtocol13)
            {
                argumentList.Add("-protocol");
                argumentList.Add("13");
            }
            if (_platformOptions.DeviceInfoArgumentFlag != null && customDeviceFilePath != null)
            {
                argumentList.Add(_platformOptions.DeviceInfoArgumentFlag);
                argumentList.Add(customDeviceFilePath);
            }
        }

        /// <summary>
        /// Builds the same check as one string with a leading space; the firmware path is wrapped
        /// in double quotes and any quote inside it is escaped, so a"b becomes "a\"b".
        /// </summary>
        private string BuildPreConditionsArguments(int pid, string firmwarePath, string deviceInfoArgument = "")
        {
            var formatArgument = _platformOptions.IncludeJsonFormatForPreconditions ? " -format json" : string.Empty;
            var quotedFirmwarePath = firmwarePath?.Replace("\"", "\\\"");
            return $" -firmwareZip \"{quotedFirmwarePath}\" -p {pid:x} -check-preconditions{formatArgument}{deviceInfoArgument}";
        }

        private static string BuildOptionalArgument(string argumentName, int? argumentValue)
        {
            // A null value gives an empty string; region 3 gives "-region 3".
            return argumentValue == null ? string.Empty : $"-{argumentName} {argumentValue}";
        }

        private static string BuildOptionalHexArgument(string argumentName, int? argumentValue)
        {
            // Writes the value in lowercase hex without a prefix or padding, so language 1033
            // gives "-lang 409".
            return argumentValue == null ? string.Empty : $"-{argumentName} {argumentValue:x}";
        }

        /// <summary>
        /// Empty optional arguments still leave their separating spaces, so the string can hold
        /// runs of blanks between tokens. -d is left out on the protocol 13 retry, and the protocol
        /// pair follows the log argument.
        /// </summary>
        private string BuildUpdateArguments(int pid, string firmwarePath, string regionArgument, string languageArgument, string tuneRegionArgument, string logArgument, string deviceInfoArgument, bool useProtocol13)
        {
            var downloadArgument = _platformOptions.IncludeDownloadFlagForInitialUpdate && !useProtocol13 ? " -d" : string.Empty;
            var exitErrorArgument = _platformOptions.IncludeExitErrorFlagWhenNoUpdateAttempted ? " -e" : string.Empty;
            var protocolArgument = useProtocol13 ? " -protocol 13" : string.Empty;
            var quotedFirmwarePath = firmwarePath?.Replace("\"", "\\\"");
            return $" -f \"{quotedFirmwarePath}\" -p {pid:x}{downloadArgument}{exitErrorArgument} {regionArgument} {languageArgument} {tuneRegionArgument} {logArgument}{protocolArgument}{deviceInfoArgument}";
        }

        private Process CreateFirmwareUpdaterProcess()
        {
            // Clearing here makes the buffer start empty for each new run, including the retry and
            // the registration run.
            _stdOutBuffer.Clear();
            var process = new Process();
            process.StartInfo.FileName = _platformOptions.ExecutablePath;
            // Both streams are redirected and decoded as UTF-8; redirection requires
            // UseShellExecute to be false.
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.StandardErrorEncoding = System.Text.Encoding.UTF8;
            process.StartInfo.RedirectStandardOutput = true;
            process.EnableRaisingEvents = true;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
            return process;
        }

        /// <summary>
        /// Starts the process and reads stdout and stderr asynchronously until it exits, then
        /// cancels the reads and detaches both handlers. Every run, including checks and
        /// registration, then raises one progress event carrying the exit code.
        /// </summary>
        private void ExecuteAndWaitForExit(Process process, StringBuilder? standardError = null)
        {
            DataReceivedEventHandler standardErrorHandler = (_, e) => { if (e.Data != null) standardError?.AppendLine(e.Data); };

            // Handlers are attached before BeginOutputReadLine and BeginErrorReadLine, which is
            // when line events begin, so no line is missed.
            if (process.Start())
            {
                process.OutputDataReceived += Process_OutputDataReceived;
                process.BeginOutputReadLine();
                // Error output is always read, so a full pipe cannot block the updater; it is kept
                // only when the caller asks for it.
                process.ErrorDataReceived += standardErrorHandler;
                process.BeginErrorReadLine();
                // The parameterless WaitForExit also waits for the asynchronous readers to reach
                // the end of their streams, so all lines have been delivered before the reads are
                // cancelled.
                process.WaitForExit();
                process.CancelOutputRead();
                process.OutputDataReceived -= Process_OutputDataReceived;
                process.CancelErrorRead();
                process.ErrorDataReceived -= standardErrorHandler;
            }
            FirmwareUpdaterProgressChanged?.Invoke(this, new FirmwareUpdaterProgressEventArgs(process.ExitCode));
        }

        /// <summary>
        /// Appends each line to the shared buffer; only while _isUpdating is set does it also raise
        /// a progress event carrying the line text.
        /// </summary>
        private void Process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                _stdOutBuffer.Append(e.Data);
                if (_isUpdating)
                {
                    FirmwareUpdaterProgressChanged?.Invoke(this, new FirmwareUpdaterProgressEventArgs(e.Data));
                }
            }
        }
    }

    /// <summary>
    /// Describes how one platform's updater executable is invoked: its path, which optional flags
    /// it accepts, how the log argument is built, and whether a custom DeviceInfo file is passed
    /// per call through a flag or registered once in a store directory.
    /// </summary>
    internal sealed class FirmwareUpdaterPlatformOptions
    {
        public FirmwareUpdaterPlatformOptions(string executablePath, bool includeJsonFormatForPreconditions, bool includeDownloadFlagForInitialUpdate, Func<LogConfiguration, string> buildLogArgument, bool includeExitErrorFlagWhenNoUpdateAttempted = false, string? deviceInfoArgumentFlag = null, string? updateInfoStoreDirectory = null)
        {
            DeviceInfoArgumentFlag = deviceInfoArgumentFlag;
            UpdateInfoStoreDirectory = updateInfoStoreDirectory;
            ExecutablePath = executablePath;
            IncludeJsonFormatForPreconditions = includeJsonFormatForPreconditions;
            IncludeDownloadFlagForInitialUpdate = includeDownloadFlagForInitialUpdate;
            IncludeExitErrorFlagWhenNoUpdateAttempted = includeExitErrorFlagWhenNoUpdateAttempted;
            BuildLogArgument = buildLogArgument;
        }

        public string ExecutablePath { get; }
        public bool IncludeJsonFormatForPreconditions { get; }
        public bool IncludeDownloadFlagForInitialUpdate { get; }
        public bool IncludeExitErrorFlagWhenNoUpdateAttempted { get; }
        public Func<LogConfiguration, string> BuildLogArgument { get; }
        /// <summary>
        /// Non-null selects ArgumentList arguments and per-call DeviceInfo passing; null selects a
        /// single argument string and -addupdateinfo registration.
        /// </summary>
        public string? DeviceInfoArgumentFlag { get; }
        /// <summary>
        /// Read only on the registration path, to skip registering a file the store already holds
        /// unchanged.
        /// </summary>
        public string? UpdateInfoStoreDirectory { get; }
    }
}

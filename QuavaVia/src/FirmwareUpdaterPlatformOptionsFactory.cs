/*
 * Builds the per-OS launch settings for the external firmware updater executable. Each factory
 * fixes the executable path, whether the exit code is ignored, whether error codes are read as
 * hexadecimal, how logging arguments are formed and any early-exit argument. Windows ignores the
 * exit code and uses decimal codes; macOS and Linux do the reverse. Only Windows supplies a global
 * log directory.
 */
using System.IO;

namespace QuavaVia
{
    internal static class FirmwareUpdaterPlatformOptionsFactory
    {
        public static FirmwareUpdaterPlatformOptions CreateWindows()
        {
            // The path is resolved against the application's base directory, and GetFullPath
            // normalizes the forward slash for the platform.
            var executablePath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "FWU/FenlarioCmdlineFwUpdater.exe"));
            const bool ignoreExitCode = true;
            const bool useHexadecimalErrorCodes = false;
            // A null configuration adds no arguments. With LogName "a" and LogLocation "b", the
            // result is  -l -logname "a" -loglocation "b"; the leading space lets it be appended
            // straight onto other arguments.
            Func<LogConfiguration, string> loggingArgsBuilder = logConfiguration => logConfiguration != null
                ? $" -l -logname \"{logConfiguration.LogName}\" -loglocation \"{logConfiguration.LogLocation}\""
                : string.Empty;
            const bool appendGlobalLogOnSuccess = false;
            const string? earlyExitArguments = null;
            var globalLogDirectory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Fenlario", "FenlarioCmdlineFwUpdater", "FirmwareUpdateInfo");

            return new FirmwareUpdaterPlatformOptions(
                executablePath,
                ignoreExitCode,
                useHexadecimalErrorCodes,
                loggingArgsBuilder,
                appendGlobalLogOnSuccess,
                earlyExitArguments,
                globalLogDirectory);
        }

        public static FirmwareUpdaterPlatformOptions CreateMacOS()
        {
            // The second argument is rooted, so Path.Combine returns it unchanged and the base
            // directory plays no part in this path.
            var executablePath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "/Applications/Fenlario Firmware Update.app/Contents/MacOS/Fenlario Firmware Update"));
            const bool ignoreExitCode = false;
            const bool useHexadecimalErrorCodes = true;
            // Only the -l flag is passed here; the configured log name and location are not
            // forwarded on this platform.
            Func<LogConfiguration, string> loggingArgsBuilder = logConfiguration => logConfiguration != null
                ? " -l"
                : string.Empty;
            const bool appendGlobalLogOnSuccess = false;
            const string? earlyExitArguments = null;

            return new FirmwareUpdaterPlatformOptions(
                executablePath,
                ignoreExitCode,
                useHexadecimalErrorCodes,
                loggingArgsBuilder,
                appendGlobalLogOnSuccess,
                earlyExitArguments);
        }

        public static FirmwareUpdaterPlatformOptions CreateLinux()
        {
            var executablePath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "FWU/jfwu-x86_64.AppImage"));
            const bool ignoreExitCode = false;
            const bool useHexadecimalErrorCodes = true;
            Func<LogConfiguration, string> loggingArgsBuilder = logConfiguration => logConfiguration != null
                ? " -l"
                : string.Empty;
            const bool appendGlobalLogOnSuccess = false;
            // Linux is the only platform given an early-exit argument; the other two pass null.
            const string? earlyExitArguments = "-x";

            return new FirmwareUpdaterPlatformOptions(
                executablePath,
                ignoreExitCode,
                useHexadecimalErrorCodes,
                loggingArgsBuilder,
                appendGlobalLogOnSuccess,
                earlyExitArguments);
        }
    }
}

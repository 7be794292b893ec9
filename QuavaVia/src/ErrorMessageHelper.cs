/*
 * Turns a numeric exit code from the firmware updater executable into a readable message. The
 * messages come from one static dictionary built once per process, and Get only reads it. Get does
 * no parsing or range checking, so a caller that holds a hexadecimal or otherwise encoded code
 * must convert it to the plain integer first. A code absent from the table gets a fixed fallback
 * text instead of an exception.
 */
namespace QuavaVia
{
    /// <summary>
    /// Provides lookup for error codes returned by the firmware updater executable
    /// </summary>
    public static class ErrorMessageHelper
    {
        /// <summary>
        /// Keys run 1 to 44 with no gaps; 0, negative numbers and anything above 44 fall through to
        /// "Unknown error code" in Get. For example, Get(22) returns the already-up-to-date text,
        /// and Get(45) returns the fallback. The shared text for 32, 33, 34 and 38 can be used here
        /// before its declaration because it is a const, substituted at compile time. A static
        /// readonly field declared below this initializer would still be null when the dictionary
        /// is built.
        /// </summary>
        private static readonly Dictionary<int, string> _messages = new()
        {
            { 1, "A firmware update is already in progress. Only one firmware update can be running at a time." },
            { 2, "One or more required arguments are missing." },
            { 3, "One or more arguments are invalid." },
            { 4, "The specified firmware file does not exist or is invalid." },
            { 5, "The specified firmware file is invalid." },
            { 6, "The specified firmware file does not match the device." },
            { 7, "Failed to initialize device manager." },
            { 8, "No matching device attached." },
            { 9, "Failed to create firmware updater." },
            { 10, "Headset not docked." },
            { 11, "Headset not connected." },
            { 12, "Failed to load DFU driver." },
            { 13, "The specified region is not supported by the firmware." },
            { 14, "The specified language is not supported by the firmware." },
            { 15, "The information in the specified firmware file is not in a valid format." },
            { 16, "Preconditions not satisfied." },
            { 17, "Failed to start firmware update." },
            { 18, "Firmware update failed." },
            { 19, "Return to normal mode timeout." },
            { 20, "The DeviceInfo.xml file could not be found." },
            { 21, "The DeviceInfo.xml file is invalid." },
            { 22, "The device firmware is already up to date." },
            { 23, "The device is on a newer firmware and downgrading is not allowed." },
            { 24, "Firmware update not supported by this version" },
            { 25, "Firmware update was successful, but a power cycle of the device is required." },
            { 26, "Firmware update was successful, but the serial number could not be updated." },
            { 27, "An unexpected error occurred." },
            { 28, "Firmware update was successful, but earbuds must be placed in cradle." },
            { 29, "The battery level of the device is too low for an Over-the-Air update." },
            { 30, "The device could not be updated Over-the-Air. Please connect a USB cable." },
            { 31, "The device does not support firmware update." },
            { 32, NotUsedOnWindowsPlatform },
            { 33, NotUsedOnWindowsPlatform },
            { 34, NotUsedOnWindowsPlatform },
            { 35, "The provided device identification parameters are in conflict with each other." },
            { 36, "Multiple devices match the provided device identification parameters." },
            { 37, "Firmware update of the device is not supported on ARM processor." },
            { 38, NotUsedOnWindowsPlatform },
            { 39, "Could not create log file in specified directory." },
            { 40, "The device is currently busy in a call or streaming. Firmware update aborted." },
            { 41, "Firmware update was canceled as the USB mass storage device could not be detected." },
            { 42, "The battery level of the charging case is too low to run the update." },
            { 43, "The specified firmware update protocol is not supported by the device." },
            { 44, "The specified firmware update protocol is not supported over the current connection." },
        };

        /// <summary>
        /// The text of codes 32, 33, 34 and 38.
        /// </summary>
        private const string NotUsedOnWindowsPlatform = "Not used on the Windows platform.";

        /// <summary>
        /// Returns the message for a given error code
        /// </summary>
        public static string Get(int code)
            => _messages.TryGetValue(code, out var message) ? message
                : "Unknown error code";
    }
}

namespace QuavaVia
{
    /// <summary>
    /// Carries either a progress line or a final exit code; exactly one is set depending on the
    /// constructor used.
    /// </summary>
    public class FirmwareUpdaterProgressEventArgs
    {
        public string? Progress { get; }
        /// <summary>
        /// Null for progress events, so a non-null value marks completion.
        /// </summary>
        public int? ExitCode { get; }

        /// <summary>
        /// Occurs when the updater execution has progress messages to send to the CLI.
        /// </summary>
        public FirmwareUpdaterProgressEventArgs(string progress)
        {
            this.Progress = progress;
        }

        /// <summary>
        /// Occurs when the updater execution completes and has an exit code to send to the CLI.
        /// </summary>
        public FirmwareUpdaterProgressEventArgs(int exitCode)
        {
            this.ExitCode = exitCode;
        }
    }
}

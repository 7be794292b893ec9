/*
 * Builds two command-line commands, one that fetches a definition bundle and one that installs a
 * bundle from a zip path, and binds each to a private handler. Each handler first records a
 * CommandExecutedEvent and then calls its downloader or installer service. When that service
 * returns false, the handler records a CommandFailedEvent and passes 120 to the output writer's
 * Flush. The four injected services are set once in the constructor and shared by both handlers.
 */
namespace QuavaVia
{
    using System.Collections.Generic;
    using System.CommandLine;

    public class DefinitionCommand
    {
        private readonly ITrackingService trackingService;
        private readonly IOutputWriter outputWriter;
        private readonly IDefinitionDownloader definitionDownloader;
        private readonly IDefinitionInstaller definitionInstaller;

        public DefinitionCommand(
            ITrackingService trackingService,
            IOutputWriter outputWriter,
            IDefinitionDownloader definitionDownloader,
            IDefinitionInstaller definitionInstaller)
        {
            this.trackingService = trackingService;
            this.outputWriter = outputWriter;
            this.definitionDownloader = definitionDownloader;
            this.definitionInstaller = definitionInstaller;
        }

        /// <summary>
        /// The version option is optional, so DownloadDefinition receives null when it is omitted;
        /// SetHandler binds the option's parsed value to the handler's only parameter.
        /// </summary>
        public Command CreateDownloadCommand()
        {
            var versionOption = new Option<string>(
                "--version",
                "Definition bundle version (defaults to the latest)")
            { IsRequired = false };

            var cmd = new Command("definition-download", "Download a device definition bundle from vendor.example");
            cmd.AddOption(versionOption);
            cmd.SetHandler(DownloadDefinition, versionOption);
            return cmd;
        }

        /// <summary>
        /// Because --file is required, the parser rejects the command before the handler runs when
        /// no path is given, so UpdateDefinition always gets a value from the command line.
        /// </summary>
        public Command CreateUpdateCommand()
        {
            var fileOption = new Option<string>(
                "--file",
                "Definition bundle zip file path, relative or absolute (required)")
            { IsRequired = true };

            var cmd = new Command("definition-update", "Update belroro to use a downloaded device definition bundle");
            cmd.AddOption(fileOption);
            cmd.SetHandler(UpdateDefinition, fileOption);
            return cmd;
        }

        private void DownloadDefinition(string version)
        {
            // A missing version is recorded as an empty string, so running without --version
            // tracks {"version": ""}.
            trackingService.TrackEvent(new CommandExecutedEvent("version definition-download", new Dictionary<string, string>
            {
                { "version", version ?? string.Empty }
            }));

            if (!definitionDownloader.DownloadDefinition(version, null))
            {
                trackingService.TrackEvent(new CommandFailedEvent("version definition-download", "Definition download failed."));
                this.outputWriter.Flush(120);
            }
        }

        private void UpdateDefinition(string path)
        {
            trackingService.TrackEvent(new CommandExecutedEvent("version definition-update", new Dictionary<string, string>
            {
                { "path", path }
            }));

            // Only the installer's boolean decides failure; on true nothing more is written here.
            if (!definitionInstaller.InstallDefinition(path))
            {
                trackingService.TrackEvent(new CommandFailedEvent("version definition-update", "Definition update failed."));
                this.outputWriter.Flush(120);
            }
        }
    }
}

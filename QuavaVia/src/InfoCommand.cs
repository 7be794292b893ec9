/*
 * Registers an "info" command that prints a one-row table with the installed CLI version and the
 * active definition version. The installed version comes from the injected provider and is
 * reformatted for display, while the definition version is read from app settings. A blank or
 * missing value becomes a JSON null in the table.
 */
namespace QuavaVia
{
    using System.Collections.Generic;
    using System.CommandLine;
    using QuavaVia.Commands;

    public class InfoCommand : ICommandModule
    {
        private readonly ITrackingService trackingService;
        private readonly IOutputWriter outputWriter;
        private readonly IInstalledVersionProvider installedVersionProvider;

        public InfoCommand(
            ITrackingService trackingService,
            IOutputWriter outputWriter,
            IInstalledVersionProvider installedVersionProvider)
        {
            this.trackingService = trackingService;
            this.outputWriter = outputWriter;
            this.installedVersionProvider = installedVersionProvider;
        }

        public Command Create()
        {
            var cmd = new Command("info", "Show the installed belroro version and the version of the loaded device definition bundle.");
            cmd.SetHandler(ShowInfo);
            return cmd;
        }

        private void ShowInfo()
        {
            this.trackingService.TrackEvent(new CommandExecutedEvent("version info", new Dictionary<string, string>()));

            var rawDefinitionVersion = AppSettings.ActiveDefinitionVersion;
            this.outputWriter.WriteData(
                new[] { "CLI Version", "Definition Version" },
                new[]
                {
                    new TableRow(
                        StringToDataValue(GetInstalledVersion()),
                        StringToDataValue(rawDefinitionVersion))
                });
        }

        /// <summary>
        /// A VersionCheckTerminalException from the provider or the formatter yields null, which is
        /// shown as a null cell instead of failing the command; other exceptions propagate.
        /// </summary>
        private string GetInstalledVersion()
        {
            try
            {
                var raw = this.installedVersionProvider.GetInstalledVersion();
                return VersionDisplayFormatter.ToSemanticVersion(raw);
            }
            catch (VersionCheckTerminalException)
            {
                return null;
            }
        }

        /// <summary>
        /// Whitespace counts as missing, so "  " and null both become a JSON null value, while
        /// "1.2.3" is kept as a string.
        /// </summary>
        private static object StringToDataValue(string value) =>
            string.IsNullOrWhiteSpace(value)
                ? Newtonsoft.Json.Linq.JValue.CreateNull()
                : value!;
    }
}

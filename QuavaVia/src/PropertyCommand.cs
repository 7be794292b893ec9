/*
 * Provides the property command group, whose subcommands share the same option objects. Every
 * handler goes through Run, which records a telemetry event and checks that a device with the
 * product id is listed before running its action. On any exception, Run writes the message as an
 * error, records a failure event and flushes with 110, which ends the process. Watch never returns
 * by itself. It keeps the process alive and flushes output after each event.
 */
namespace QuavaVia
{
    using System;
    using System.Collections.Generic;
    using System.CommandLine;
    using System.Linq;
    using System.Threading.Tasks;
    using QuavaVia.Commands;

    /// <summary>
    /// Builds the "property" command group with "get", "set", "call" and "watch" subcommands on the
    /// attached devices with a product id. Failures end with exit code 110.
    /// </summary>
    public class PropertyCommand : ICommandModule
    {
        private readonly ISdkService sdk;
        private readonly ITrackingService trackingService;
        private readonly IOutputWriter outputWriter;

        public PropertyCommand(ISdkService sdk, ITrackingService trackingService, IOutputWriter outputWriter)
        {
            this.sdk = sdk;
            this.trackingService = trackingService;
            this.outputWriter = outputWriter;
        }

        public Command Create()
        {
            var propertyCommand = new Command("property", $"Get, set, call and watch properties of attached Fenlario devices. Property names: {RuntimeUrlSettingsProvider.Current.PropertyReferenceUrl}");
            // The same option instances are added to several subcommands.
            var pidOption = new Option<int>("--pid", "Product ID of device, decimal (required)") { IsRequired = true };
            var nameOption = new Option<string>("--name", "Property name (required)") { IsRequired = true };
            // "set" uses its own repeatable --name option, while get, call and watch take a single
            // name.
            var namesOption = new Option<string[]>("--name", "Property name; repeat it with --value to set several (required)") { IsRequired = true };
            // Values are paired with names by position, so the order must match.
            var valuesOption = new Option<string[]>("--value", "Property value as JSON, e.g. true, 3, \"text\" or {\"a\": 1}; one per --name (required)") { IsRequired = true };

            var getCommand = new Command("get", "Read a property from attached devices.") { pidOption, nameOption };
            getCommand.SetHandler(GetProperty, pidOption, nameOption);
            propertyCommand.AddCommand(getCommand);

            var setCommand = new Command("set", "Write properties to attached devices.") { pidOption, namesOption, valuesOption };
            setCommand.SetHandler(SetProperty, pidOption, namesOption, valuesOption);
            propertyCommand.AddCommand(setCommand);

            var callCommand = new Command("call", "Run a property action on attached devices.") { pidOption, nameOption };
            callCommand.SetHandler(CallProperty, pidOption, nameOption);
            propertyCommand.AddCommand(callCommand);

            var watchCommand = new Command("watch", "Watch property events") { pidOption, nameOption };
            watchCommand.SetHandler(WatchProperty, pidOption, nameOption);
            propertyCommand.AddCommand(watchCommand);

            return propertyCommand;
        }

        private async Task GetProperty(int pid, string name)
        {
            // Telemetry records only the pid and the name. For set, only the names are recorded,
            // never the values.
            await Run("property get", pid, new Dictionary<string, string> { { "pid", pid.ToString() }, { "name", name } }, async () =>
            {
                var results = await sdk.GetProperty(pid, name);
                outputWriter.WriteData(
                    new[] { "Product ID", "Serial Number", "Name", "Value" },
                    results.Select(result => new TableRow(result.ProductId, result.SerialNumber, result.Name, result.Value)));
            });
        }

        private async Task SetProperty(int pid, string[] names, string[] values)
        {
            await Run("property set", pid, new Dictionary<string, string> { { "pid", pid.ToString() }, { "names", string.Join(",", names) } }, async () =>
            {
                // This check runs inside Run, after the device check. A count mismatch therefore
                // fails with exit code 110, but a missing device is reported first.
                if (names.Length != values.Length)
                {
                    throw new ArgumentException("Give one --value for each --name.");
                }

                // Each value is parsed as JSON, or kept as text if parsing fails. A repeated name
                // makes ToDictionary throw, which also ends with exit code 110.
                await sdk.SetProperty(pid, names.Zip(values).ToDictionary(pair => pair.First, pair => OutputWriter.ParseOrText(pair.Second)));
                outputWriter.WriteInformation($"Set {string.Join(", ", names)} on device '{pid}'");
            });
        }

        private async Task CallProperty(int pid, string name)
        {
            await Run("property call", pid, new Dictionary<string, string> { { "pid", pid.ToString() }, { "name", name } }, async () =>
            {
                await sdk.CallProperty(pid, name);
                outputWriter.WriteInformation($"Called {name} on device '{pid}'");
            });
        }

        private async Task WatchProperty(int pid, string name)
        {
            // AddPropertyWatch reports an unwatchable property itself (110); the loss of the watched
            // device ends the process with 120.
            await Run("property watch", pid, new Dictionary<string, string> { { "pid", pid.ToString() }, { "name", name } }, async () =>
            {
                (await sdk.AddPropertyWatch(pid, name)).Subscribe(value =>
                {
                    outputWriter.WriteInformation($"Property Event '{name}' triggered:");
                    outputWriter.WriteData(new[] { "Product ID", "Name", "Value" }, new[] { new TableRow(pid, name, value) });
                    outputWriter.Flush((int)ExitCode.Success);
                });

                // The handler waits forever. The command ends only when the process exits.
                await Task.Delay(-1);
            });
        }

        /// <summary>
        /// A PID with no attached device and any SDK failure end with exit code 110.
        /// </summary>
        private async Task Run(string commandName, int pid, Dictionary<string, string> parameters, Func<Task> action)
        {
            // The event is recorded before the device check, so failed attempts are counted too.
            trackingService.TrackEvent(new CommandExecutedEvent(commandName, parameters));
            try
            {
                // Devices are listed again on every call, and any attached device with the same
                // product id counts.
                if (!(await sdk.ListDevices()).Any(device => device.ProductId == pid))
                {
                    throw new InvalidOperationException($"Device '{pid}' not found");
                }

                await action();
            }
            catch (Exception e)
            {
                // For example, "property get" with a missing device gives "Property get failed -
                // Device '5' not found".
                var message = $"{char.ToUpper(commandName[0])}{commandName[1..]} failed - {e.Message}";
                trackingService.TrackEvent(new CommandFailedEvent(commandName, message));
                outputWriter.WriteError(message);
                // This exits the process, so no code after the catch runs on failure.
                outputWriter.Flush(110);
            }
        }
    }
}

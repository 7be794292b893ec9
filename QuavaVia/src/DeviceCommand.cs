/*
 * Builds a "device" command with two subcommands. "list" queries the SDK once and prints a
 * filtered table of attached devices. "watch" subscribes to named device events and prints each
 * one as it fires. Both handlers record a CommandExecutedEvent before calling the SDK, and the
 * SDK, tracker and writer are injected once and shared by both.
 */
namespace QuavaVia
{
    using System;
    using System.Collections.Generic;
    using System.CommandLine;
    using System.CommandLine.Binding;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using QuavaVia.Commands;
    using RennoRo.Sdk.Core.Types;

    public class DeviceCommand : ICommandModule
    {
        private readonly ISdkService sdk;
        private readonly ITrackingService trackingService;
        private readonly IOutputWriter outputWriter;

        public DeviceCommand(ISdkService sdk, ITrackingService trackingService, IOutputWriter outputWriter)
        {
            this.sdk = sdk;
            this.trackingService = trackingService;
            this.outputWriter = outputWriter;
        }

        public Command Create()
        {
            var deviceCommand = new Command("device", "List and get info about Fenlario devices.");
            // Zero arity makes --all a pure flag that takes no value: "device list --all" binds
            // true, and leaving it out binds false.
            var showAllOption = new Option<bool>(
                "--all",
                description: "Show all devices (disable default filter)")
            {
                Arity = ArgumentArity.Zero
            };

            var listDevicesCommand = new Command("list", "List attached Fenlario devices.");
            listDevicesCommand.AddOption(showAllOption);
            listDevicesCommand.SetHandler(
                (bool showAll) => ListDevices(showAll),
                showAllOption
            );

            deviceCommand.AddCommand(listDevicesCommand);

            // A custom parser turns one comma-separated token into an array; "a, b,,c" gives
            // ["a","b","c"] because empty entries are dropped and the rest are trimmed.
            var eventNameOption = new Option<string[]>(
                "--names",
            parseArgument: result =>
            {
                // SingleOrDefault yields null when there is no token, and the blank check maps
                // that to an empty array; more than one token makes SingleOrDefault throw.
                var value = result.Tokens.SingleOrDefault()?.Value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    return Array.Empty<string>();
                }

                return value!.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            },
                isDefault: false,
                description: "Comma-separated list of device event names")
            { IsRequired = true };

            var watchDeviceCommand = new Command("watch", "Watch device events");
            watchDeviceCommand.AddOption(eventNameOption);
            watchDeviceCommand.SetHandler(async (names) =>
            {
                await WatchDeviceEvents(names);
            }, eventNameOption);

            deviceCommand.Add(watchDeviceCommand);

            return deviceCommand;
        }

        private async Task WatchDeviceEvents(IEnumerable<string> names)
        {
            trackingService.TrackEvent(new CommandExecutedEvent("device watch", new Dictionary<string, string>
            {
                { "names", string.Join(",", names) }
            }));

            // One watch is registered per name, and each subscription closure captures that
            // iteration's name, so the printed line says which event fired.
            foreach (var name in names)
            {
                (await sdk.AddDeviceWatch(name)).Subscribe(device =>
                {
                    outputWriter.WriteInformation($"Device Event '{name}' triggered:");
                    outputWriter.WriteData(
                        new[] { "Vendor ID", "Product ID", "Serial Number", "Name" },
                        new[] { new TableRow(device.VendorId, device.ProductId, device.SerialNumber, device.Name) }
                    );
                    // Flush is called with the success code after every event, not once when
                    // watching ends.
                    this.outputWriter.Flush((int)ExitCode.Success);
                });
            }

            // An infinite delay keeps the handler's task from completing, so the subscriptions
            // above go on receiving events until the process is stopped.
            await Task.Delay(-1);
        }

        private async Task ListDevices(bool showAll)
        {
            try
            {
                trackingService.TrackEvent(new CommandExecutedEvent("device list", new Dictionary<string, string>()));

                var devices = await sdk.ListDevices();
                var outputDevices = new List<TableRow>();

                foreach (var device in devices)
                {
                    // Unless --all is given, a device is hidden when its serial number or its
                    // variant is the placeholder "N/A"; a device with serial "N/A" and a real
                    // variant is still dropped.
                    if (showAll || (device.SerialNumber != "N/A" && device.Variant != "N/A"))
                    {
                        outputDevices.Add(
                            new TableRow(
                                device.VendorId,
                                device.ProductId,
                                device.Variant,
                                device.FirmwareVersion,
                                device.SerialNumber,
                                device.Name));
                    }
                }

                // The heading and table header are written even when the filter leaves no rows.
                outputWriter.WriteInformation("Attached Devices:");
                outputWriter.WriteData(
                    new[] { "Vendor ID", "Product ID", "Variant", "Firmware Version", "Serial Number", "Name" },
                    outputDevices);
            }
            catch (Exception e)
            {
                // An exception from tracking, the SDK call or the loop lands here, and only its
                // message is shown before Flush gets 110.
                outputWriter.WriteError($"Device list failed - {e.Message}");
                this.outputWriter.Flush(110);
            }
        }
    }
}

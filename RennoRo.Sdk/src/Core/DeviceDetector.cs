/*
 * Turns connection events into devices. Events are keyed by a device id and grouped so that each
 * device gets its own event stream. A Device is created when an event arrives for an id that is
 * not already in the collection. Devices found before the connection detector's initial scan
 * completes are emitted first, followed by later ones, into a DeviceCollection whose add, remove
 * and list streams this class exposes. InitialScanComplete signals once the pre-scan devices have
 * been delivered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using RennoRo.Sdk.ConnectionDetection;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core;

internal sealed class DeviceDetector : IDeviceDetector
{
    private readonly DeviceCollection deviceCollection;
    private readonly ILogger logger;

    public DeviceDetector(IConnectionDetector connectionDetector, ILogger logger)
    {
        this.logger = logger;

        // Only root connections and connections reached through a dongle create or extend devices;
        // all other events are dropped before grouping.
        var deviceConnectionEventGroups = connectionDetector
            .ConnectionEvents
            .Select(connectionEvent => new
            {
                connectionEvent,
                deviceId = CreateDeviceId(connectionEvent),
            })
            .Where(a => a.connectionEvent.IsRootConnection || a.connectionEvent.IsConnectedThroughDongle)
            .GroupBy(a => a.deviceId, a => a.connectionEvent);

        (IObservable<Device> preScan, IObservable<Device> postScan) = deviceConnectionEventGroups
            .SelectMany(connectionGroup =>
                connectionGroup
                    .Where(evt => !this.deviceCollection.Contains(connectionGroup.Key))
                    .Select(evt => this.CreateDevice(connectionGroup.Key, evt, connectionGroup))
                    .Do(this.LogNewDevice))
            .SplitAt(connectionDetector.InitialScanComplete);

        // Sharing lets the collection and InitialScanComplete read the pre-scan devices through
        // one subscription, instead of each one running the pipeline again.
        preScan = preScan.Share();

        this.deviceCollection = new DeviceCollection(
            preScan.Concat(postScan),
            this.logger);

        // LastOrDefaultAsync emits once when the pre-scan stream completes, even if it held no
        // devices, so the end of the scan is signalled in either case.
        this.InitialScanComplete = preScan
            .LastOrDefaultAsync()
            .ToUnit()
            .StartReplay();
    }

    public IObservable<Unit> InitialScanComplete { get; }

    public IObservable<IDevice> ItemAdded => this.deviceCollection.DeviceObservables.ItemAdded;

    public IObservable<IDevice> ItemRemoved => this.deviceCollection.DeviceObservables.ItemRemoved;

    public IObservable<List<IDevice>> ItemList => this.deviceCollection.DeviceObservables.ItemList;

    public List<IDevice> GetValue() => this.deviceCollection.DeviceObservables.GetValue();

    private static IDeviceId CreateDeviceId(IConnectionEvent connectionEvent)
    {
        // Events with serial numbers are identified by vendor id plus all of their serials; events
        // without them fall back to the transport id.
        if (connectionEvent.SerialNumbers.Any())
        {
            return new DeviceId(connectionEvent.Vid, connectionEvent.SerialNumbers.ToArray());
        }

        return new TransportDeviceId(connectionEvent.TransportId);
    }

    private Device CreateDevice(IDeviceId newDeviceId, IConnectionEvent initialEvent, IObservable<IConnectionEvent> deviceConnectionEvents)
    {
        // StartWith puts the connection of the event that created the device first, followed by
        // the group's later events for the same device id.
        IObservable<IConnectionInternal> connectionEvents = deviceConnectionEvents
            .StartWith(initialEvent)
            .Select(evt => evt.Connection);

        // For now, we expect each connection to have a up-to-one serial number.
        var serialNumber = initialEvent.SerialNumbers.FirstOrDefault() ?? string.Empty;

        return new Device(
            newDeviceId,
            initialEvent.Vid,
            initialEvent.Pid,
            serialNumber,
            initialEvent.Name,
            initialEvent.DeviceType,
            connectionEvents,
            this.logger);
    }

    private void LogNewDevice(IDevice device)
    {
        this.logger.Write(
            $"New device detected: '{device.Name}' with ID {device.Id}",
            LogLevel.Info);
    }

    public void Dispose() => this.deviceCollection.Dispose();
}

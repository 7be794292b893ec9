/*
 * Chooses which of a device's current connections to use for call control. The connections are
 * sorted in place by a fixed type priority, and the first one that qualifies is returned, or null
 * if none does. For SDK call control, a connection qualifies when it has a HID channel declaring
 * at least one of the listed output usages and the device type is neither Dongle nor Other. The
 * broader check also accepts a connection with an easy call control channel, but only when native
 * Bluetooth call control is enabled in the options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.EasyCallControl;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

namespace RennoRo.Sdk.Modules.CallControl;

internal class CallControlConnectionSearcher : ICallControlConnectionSearcher
{
    /// <summary>
    /// Earlier entries win: a type's index in this array is its sort key.
    /// </summary>
    private static readonly ConnectionType[] ConnectionPriority =
        { ConnectionType.Indirect, ConnectionType.BluetoothLe, ConnectionType.Bluetooth, ConnectionType.Usb };

    /// <summary>
    /// Any one of these output usages is enough for a HID channel to count as call-control capable.
    /// </summary>
    private static readonly (Usage, ReportType)[] CallControlDescriptors =
    {
        (Usage.GnLed.OffHook, ReportType.Output),
        (Usage.GnLed.Ring, ReportType.Output),
        (Usage.GnTelephony.Ringer, ReportType.Output),
        (Usage.GnLed.MicMute, ReportType.Output),
        (Usage.GnLed.Mute, ReportType.Output),
        (Usage.GnLed.Hold, ReportType.Output)
    };

    public IConnection? FindBestSdkCallControlConnection(IDevice device)
    {
        // The sort reorders the list it is given in place and returns that same list.
        var connections = SortConnectionsByPriority(device.CurrentConnections);
        // Find returns the first qualifying connection in priority order, or null.
        return connections.Find(connection => IsSdkCallControlConnection(connection, device.Type));
    }

    public IConnection? FindBestCallControlConnection(IDevice device, Options options)
    {
        var connections = SortConnectionsByPriority(device.CurrentConnections);
        return connections.Find(connection => IsCallControlConnection(connection, device.Type, options));
    }

    public bool IsSdkCallControlConnection(IConnection connection, DeviceType deviceType)
    {
        // Device type is checked after the HID check, so a dongle is refused even if its HID
        // channel has call-control usages.
        return SupportsCallControlOverHid(connection)
               && deviceType is not DeviceType.Dongle and not DeviceType.Other;
    }

    private bool IsCallControlConnection(IConnection connection, DeviceType deviceType, Options options)
    {
        return IsSdkCallControlConnection(connection, deviceType)
               || (options.EnableNativeBluetoothCallControl
                   && connection.HasChannel<IEasyCallControlChannel>());
    }

    private static bool SupportsCallControlOverHid(IConnection connection)
    {
        return connection.TryGetChannel<IHidIOChannel>(out var hidChannel)
               && CallControlDescriptors.Any(usage => hidChannel.ContainsUsage(usage.Item1, usage.Item2));
    }

    /// <summary>
    ///     Sorted ascending, e.g. First indirect connections then BLE ... last USB
    /// </summary>
    private static List<IConnection> SortConnectionsByPriority(List<IConnection> connections)
    {
        connections.Sort((c1, c2) =>
        {
            var connectionIndex1 = Array.IndexOf(ConnectionPriority, c1.Type);
            var connectionIndex2 = Array.IndexOf(ConnectionPriority, c2.Type);
            // Subtracting indices orders by priority; for example, Indirect (0) minus Usb (3)
            // gives -3, so Indirect sorts first. A type absent from the array gets -1 and sorts
            // before Indirect. List.Sort is unstable, so connections of equal type keep no
            // guaranteed order.
            return connectionIndex1 - connectionIndex2;
        });

        return connections;
    }
}

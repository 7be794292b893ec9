/*
 * Builds the connection objects for attached devices, each holding its own set of communication
 * channels. For a newly attached device, a root connection always gets a HID channel. If the PID
 * and descriptor allow it, it also gets GNP channels, but only once a probe finds an address that
 * answers. Child connections share their parent's HID channel and get their own GNP channel,
 * filtered and remapped to the child's address. Each connection's disconnect monitor cancels
 * pending GNP work and drives its lifetime.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.GNP;
using RennoRo.Sdk.GNP.PacketTransforms;
using RennoRo.Sdk.GNP.Serialization;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;
using RennoRo.Sdk.ToolsAndHelpers;
using RennoRo.Sdk.Utilities;
using Address = RennoRo.Sdk.LanvaRen.Address;
using ConnectionType = RennoRo.Sdk.Core.Types.ConnectionType;
using EventConnectionType = RennoRo.Sdk.DeviceConnector.Protocol.Events.ConnectionType;

namespace RennoRo.Sdk.ConnectionDetection;

internal class ConnectionFactory : IConnectionFactory
{
    private readonly ILogger _logger;
    private readonly ITransport _transport;
    private readonly IGnpChannelFactory _gnpChannelFactory;
    private readonly IPowerModeChangeDetector _powerModeChangeDetector;
    private readonly IGnpAddressProbe _gnpAddressProbe;
    /// <summary>
    /// Inclusive PID range that never gets a GNP channel, even if the attach event or the
    /// descriptor reports GNP support.
    /// </summary>
    private const int GnpExcludedPidMin = 17664;
    private const int GnpExcludedPidMax = 17685;
    private const Core.Types.DeviceType DefaultDeviceType = Core.Types.DeviceType.Any;

    public ConnectionFactory(ILogger logger, ITransport transport, IGnpChannelFactory gnpChannelFactory,
        IPowerModeChangeDetector powerModeChangeDetector, IGnpAddressProbe gnpAddressProbe)
    {
        _logger = logger;
        _transport = transport;
        _gnpChannelFactory = gnpChannelFactory;
        _powerModeChangeDetector = powerModeChangeDetector;
        _gnpAddressProbe = gnpAddressProbe;
    }

    /// <summary>
    /// Missing GNP is not an error here: the connection is still created with HID and, if present,
    /// call-control channels. An unsupported connection type throws from MapConnectionType after
    /// all channels are built.
    /// </summary>
    public async Task<IConnectionInternal> CreateConnection(EventAttach attach, HidDescriptor descriptor)
    {
        // The same monitor is given to the GNP channel, to the probe's cancellation and to the
        // root connection, so all of them see one disconnect.
        var disconnectMonitor = new RootConnectionDisconnectMonitor(attach.TransportId, _transport);
        var connectionId = new RootConnectionId(attach.TransportId);
        // Emits once when a detach event with this transport id arrives, then completes; the HID
        // channel uses it to learn that the device went away.
        var deviceDetached = GetDetach(attach.TransportId);

        var hidChannel = new HidChannel(connectionId, deviceDetached, descriptor, _transport, _logger);

        IGnpCommunicationChannel? gnpChannel = null;

        // Some PIDs also support GNP. Add this to the channel
        // if there is hard evidence that a GNP channel is accessible.
        if (HasGnpSupport(attach, descriptor))
            gnpChannel = _gnpChannelFactory.CreateGnpChannel(attach.TransportId, hidChannel, disconnectMonitor);

        var communicationChannels = new List<ICommunicationChannel> { hidChannel };

        var deviceType = DefaultDeviceType;

        // If there is a GNP channel, find the address to use for communication with the device

        if (gnpChannel != null)
        {
            // The probe gets a token built from the disconnect monitor, so it can stop early on
            // disconnect; the subscription is released when this block ends.
            using var cancellation = CancellationSubscription.From(disconnectMonitor);

            try
            {
                var (address, dt) = await GetPreferredAddress(gnpChannel, attach, cancellation.CancellationToken);

                deviceType = dt;
                // The unfiltered GNP channel is registered, while the default channel below wraps
                // the possibly filtered one, so dongle remapping affects only the default channel.
                communicationChannels.Add(gnpChannel);

                // In case of dongles we remap the addresses to make the dongle appear as a headset
                if (deviceType == Core.Types.DeviceType.Dongle)
                    gnpChannel = new FilteredGnpCommunicationChannel(gnpChannel,
                        filter: p => p.Source == Address.Base,
                        map: new DongleAddressRemapper(Address.Headset1));

                var defaultGnpComChannel = new DefaultGnpChannel(gnpChannel, address);
                communicationChannels.Add(defaultGnpComChannel);
            }
            catch (DeviceDisconnectedException e)
            {
                // No address answered: the device stays connected through its other channels.
                _logger.Write($"No GNP channel for {attach.TransportId}: {e.Message}", LogLevel.Warning);
            }
        }

        // Add the optional EasyCallControlChannel when the device supports call control
        if (attach.Features.CallControl is not null)
        {
            communicationChannels.Add(new EasyCallControlChannel(_transport, attach.TransportId));
        }

        // Create the root connection
        return Core.Connection.CreateRoot(
            attach.TransportId,
            MapConnectionType(attach.Connection.Type),
            disconnectMonitor,
            new ChannelCollection(communicationChannels),
            deviceType
        );
    }

    /// <summary>
    /// PanaCast 20 PIDs skip probing and are assumed to be a video device at the base address.
    /// Every other PID is probed through a channel that retries replies that NACK with
    /// InternalError.
    /// </summary>
    private async Task<(Address, Core.Types.DeviceType)> GetPreferredAddress(IGnpCommunicationChannel gnpChannel,
        EventAttach attach, CancellationToken cancellation)
    {
        //Early out for video devices as GNP4 might be enabled (causes probing issues)
        if (ProductId.IsPanaCast20(attach.Pid))
            return (Address.Base, Core.Types.DeviceType.Video);
        
        IRetryStrategy retryStrategy =
            NoReplyRetryStrategy.RetryAfter(NackSubcommand.InternalError);

        return await _gnpAddressProbe.GetPreferredGnpAddress(gnpChannel.WithRetry(retryStrategy),
            cancellationToken: cancellation);
    }

    /// <summary>
    /// Example: PID 17670 lies in the excluded range, so this returns false even if
    /// attach.Features.Gnp is set. PID 100 with a descriptor that supports GNP returns true.
    /// </summary>
    private static bool HasGnpSupport(EventAttach attach, HidDescriptor descriptor)
    {
        return !PidIsExcludedFromGnpSupport(attach.Pid) &&
               (attach.Features.Gnp is not null || descriptor.SupportsGnp());
    }

    private static bool PidIsExcludedFromGnpSupport(int pid)
    {
        return pid >= GnpExcludedPidMin && pid <= GnpExcludedPidMax;
    }

    /// <summary>
    /// Only USB, Bluetooth Classic and Bluetooth LE map to a core type; any other value throws
    /// NotSupportedException.
    /// </summary>
    private static ConnectionType MapConnectionType(EventConnectionType connectionType)
    {
        return connectionType switch
        {
            EventConnectionType.Usb => ConnectionType.Usb,
            EventConnectionType.BluetoothClassic => ConnectionType.Bluetooth,
            EventConnectionType.BluetoothLe => ConnectionType.BluetoothLe,
            _ => throw new NotSupportedException($"Unsupported connection type: {connectionType}")
        };
    }

    /// <summary>
    /// The device type starts as AnyGn and is only refined when a GNP channel exists. A failing
    /// type read makes this method throw, so no child connection is created.
    /// </summary>
    public async Task<IConnectionInternal> CreateChildConnection(IConnectionInternal parentConnection,
        Address address)
    {
        var disconnectMonitor = new ChildConnectionDisconnectMonitor(parentConnection, _powerModeChangeDetector,
            address);

        // The child does not open its own HID channel; it reuses the parent's.
        var hidChannel = parentConnection.GetChannel<IHidIOChannel>();

        var gnpChannel = _gnpChannelFactory.CreateGnpChannel(parentConnection.Id.TransportId, hidChannel,
            disconnectMonitor);

        var communicationChannels = new List<ICommunicationChannel> { hidChannel };

        var deviceType = Core.Types.DeviceType.AnyGn;
        if (gnpChannel != null)
        {
            //Apply filter to the GNP Events to only pass packets from the child address
            gnpChannel = new FilteredGnpCommunicationChannel(gnpChannel,
                filter: p => p.Source != Address.Base,
                map: new DongleAddressRemapper(address));

            var gnpComChannel = new DefaultGnpChannel(gnpChannel, address);

            // Both the filtered channel and its default-address wrapper are registered, as for
            // root connections.
            communicationChannels.Add(gnpChannel);
            // All GNP communication needs to go through this channel
            communicationChannels.Add(gnpComChannel);

            // The type is read through the filtered channel, using the default retry policy.
            deviceType = await GetDeviceType(gnpChannel.WithRetry(), address);
        }

        // Create the child connection
        return Core.Connection.CreateChild(
            parentConnection,
            address,
            disconnectMonitor,
            new ChannelCollection(communicationChannels),
            deviceType
        );
    }

    private IObservable<Unit> GetDetach(string transportId)
    {
        return _transport.DeviceConnectorEvents
            .OfType<EventDetach>()
            .Where(jsonEvent => jsonEvent.Id == transportId)
            .ToUnit()
            .Take(1)
            .ShareReplayHot(-1);
    }

    /// <summary>
    /// Element 0 of the reply is not used; element 1 is cast directly to DeviceType, after
    /// CheckLength validates the reply against length 2.
    /// </summary>
    private static Task<Core.Types.DeviceType>
        GetDeviceType(IGnpCommunicationChannel gnpChannel, Address connectionAddress)
    {
        return gnpChannel
            .Read(connectionAddress, IdentSubcommand.Type)
            .Deserialize(d =>
            {
                ListSerialization.CheckLength(d, 2);
                return (Core.Types.DeviceType)d[1];
            });
    }
}

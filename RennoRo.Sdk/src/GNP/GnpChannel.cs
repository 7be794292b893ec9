/*
 * Sends GNP packets through the device connector and matches replies to requests for one transport
 * id. Gnp-input events for that transport feed a PacketAssembler, whose packets drive the base
 * dispatcher's reply waiting and the event stream; outgoing packets become gnp-output actions. The
 * disconnect monitor cancels a shared token that ends waiting requests, and GnpChannelFactory
 * makes channels only while the gnp feature is enabled.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Comm.Hid;
using RennoRo.Sdk.ConnectionDetection;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.LanvaRen;

namespace RennoRo.Sdk.GNP;

/// <summary>
/// GNP packets of one transport: each packet goes out as a gnp-output action, gnp-input events are assembled
/// into packets. Requests still waiting when the connection goes fail with DeviceDisconnectedException.
/// </summary>
internal sealed class GnpChannel : PacketDispatcherBase, IGnpCommunicationChannel, IPacketListener, IDisposable
{
    private readonly string transportId;
    private readonly ITransport transport;
    private readonly PacketAssembler assembler;
    private readonly CancellationTokenSource disconnected = new();
    private readonly IDisposable disconnectSubscription;

    /// <summary>
    /// Only inputs for this transport id that carry data are kept, so inputs of other devices and
    /// empty inputs never reach the assembler.
    /// </summary>
    public GnpChannel(string transportId, ITransport transport, IDisconnectMonitor disconnectMonitor)
        : this(transportId, transport, disconnectMonitor, new PacketAssembler(transport.DeviceConnectorEvents
            .OfType<EventGnpInput>()
            .Where(input => input.TransportId == transportId && input.CommandData is not null)
            .Select(input => input.CommandData!)))
    {
    }

    /// <summary>
    /// The base class awaits replies among the assembled packets through the private PacketSource.
    /// </summary>
    private GnpChannel(string transportId, ITransport transport, IDisconnectMonitor disconnectMonitor, PacketAssembler assembler)
        : base(new PacketAwaiter(new PacketSource(assembler.Packets)))
    {
        this.transportId = transportId;
        this.transport = transport;
        this.assembler = assembler;
        // Once the monitor emits, the token stays cancelled, so every later request fails at once.
        disconnectSubscription = disconnectMonitor.Disconnect.Subscribe(_ => disconnected.Cancel());
    }

    public IObservable<Packet> ReceivedPackets => assembler.Packets;

    public TimeSpan DefaultTimeout => ReplyTimeout;

    public IObservable<Packet> Events => this.EventPackets();

    public async Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => (await Request(Packet.CreateReadPacket(subcommand, destination, packetData), timeout)).Data;

    public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => Request(Packet.CreateWritePacket(subcommand, destination, packetData), timeout);

    /// <summary>
    /// The send task is discarded, so a failed send does not reach the caller.
    /// </summary>
    public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData)
        => _ = Send(Packet.CreateEventPacket(subcommand, destination, packetData));

    private async Task<Packet> Request(Packet packet, TimeSpan timeout)
    {
        try
        {
            // Fails before sending, so nothing is written for a connection already known to be
            // gone.
            disconnected.Token.ThrowIfCancellationRequested();
            return await SendAndWaitForReply(packet, timeout, disconnected.Token);
        }
        catch (OperationCanceledException) when (disconnected.IsCancellationRequested)
        {
            // Reached only when the disconnect token caused the cancellation; other cancellations
            // pass through unchanged.
            throw new DeviceDisconnectedException($"The device on {transportId} has been disconnected.");
        }
    }

    protected override Task DoSend(Packet packet)
        => transport.WriteAction(new ActionGnpOutput { TransportId = transportId, CommandData = packet.GetBytes() });

    public void Dispose()
    {
        // Stops listening for the disconnect, then disposes the assembler that reads the input
        // stream.
        disconnectSubscription.Dispose();
        assembler.Dispose();
    }

    private sealed class PacketSource(IObservable<Packet> packets) : IPacketListener
    {
        public IObservable<Packet> ReceivedPackets => packets;
    }
}

/// <summary>Makes a GNP channel per connection once the connector has switched GNP on; none before.</summary>
internal sealed class GnpChannelFactory(ITransport transport, DeviceConnectorFeatureSwitchBoard featureSwitchBoard) : IGnpChannelFactory
{
    /// <summary>
    /// The switch is checked on each call, so a connection created while gnp is off gets null and
    /// stays without a GNP channel.
    /// </summary>
    public IGnpCommunicationChannel? CreateGnpChannel(string transportId, IHidIOChannel hidChannel, IDisconnectMonitor disconnectMonitor)
        => featureSwitchBoard.IsEnabled("gnp") ? new GnpChannel(transportId, transport, disconnectMonitor) : null;
}

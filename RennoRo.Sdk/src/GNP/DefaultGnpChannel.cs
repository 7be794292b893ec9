/*
 * Layers over IGnpCommunicationChannel, each forwarding to an inner channel and changing one
 * aspect: DefaultGnpChannel fixes the destination address, FilteredGnpCommunicationChannel narrows
 * and rewrites incoming events, RetryingGnpChannel repeats requests. Reads, writes and events all
 * end at the innermost channel. The extension methods fill in empty data and the channel's default
 * timeout so callers can omit them, and WithRetry wraps a channel in the retry layer.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RennoRo.Sdk.GNP.PacketTransforms;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.Utilities;

namespace RennoRo.Sdk.GNP;

/// <summary>Binds a GNP channel to the address of its device.</summary>
internal class DefaultGnpChannel : IDefaultGnpChannel
{
    private readonly IGnpCommunicationChannel channel;

    /// <summary>
    /// Address is where the address-less overloads send every request; the overloads taking a
    /// destination ignore it.
    /// </summary>
    public DefaultGnpChannel(IGnpCommunicationChannel channel, Address address)
    {
        this.channel = channel;
        Address = address;
    }

    public Address Address { get; }
    public TimeSpan DefaultTimeout => channel.DefaultTimeout;
    /// <summary>
    /// Events are not narrowed to Address: every event of the inner channel passes through.
    /// </summary>
    public IObservable<Packet> Events => channel.Events;

    public Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => channel.Read(destination, subcommand, packetData, timeout);

    public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => channel.Write(destination, subcommand, packetData, timeout);

    public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData)
        => channel.SendEvent(destination, subcommand, packetData);

    public Task<PacketData> Read(Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => channel.Read(Address, subcommand, packetData, timeout);

    public Task Write(Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => channel.Write(Address, subcommand, packetData, timeout);

    public void SendEvent(Subcommand subcommand, PacketData packetData)
        => channel.SendEvent(Address, subcommand, packetData);
}

/// <summary>Passes on only the events that match the filter, with their addresses remapped.</summary>
internal sealed class FilteredGnpCommunicationChannel(IGnpCommunicationChannel channel, Func<Packet, bool> filter, IEventAddressRemapper map)
    : IGnpCommunicationChannel
{
    public TimeSpan DefaultTimeout => channel.DefaultTimeout;
    /// <summary>
    /// Built once at construction; packets rejected by the filter are dropped before remapping, so
    /// the remapper sees only packets that passed.
    /// </summary>
    public IObservable<Packet> Events { get; } = channel.Events.Where(filter).Select(map.RemapAddress);

    /// <summary>
    /// Outgoing requests are neither filtered nor remapped; only incoming events are.
    /// </summary>
    public Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => channel.Read(destination, subcommand, packetData, timeout);

    public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => channel.Write(destination, subcommand, packetData, timeout);

    public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData)
        => channel.SendEvent(destination, subcommand, packetData);
}

/// <summary>Repeats reads and writes as the retry strategy decides.</summary>
internal sealed class RetryingGnpChannel(IGnpCommunicationChannel channel, IRetryStrategy retryStrategy) : IGnpCommunicationChannel
{
    public TimeSpan DefaultTimeout => channel.DefaultTimeout;
    public IObservable<Packet> Events => channel.Events;

    public Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => retryStrategy.Retry(() => channel.Read(destination, subcommand, packetData, timeout));

    public Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout)
        => retryStrategy.Retry(() => channel.Write(destination, subcommand, packetData, timeout));

    /// <summary>
    /// SendEvent bypasses the retry strategy and is passed straight through once.
    /// </summary>
    public void SendEvent(Address destination, Subcommand subcommand, PacketData packetData)
        => channel.SendEvent(destination, subcommand, packetData);
}

public static class GnpChannelExtensions
{
    /// <summary>
    /// Overloads without data send PacketData.Empty, and those without a timeout use the channel's
    /// own DefaultTimeout.
    /// </summary>
    public static Task<PacketData> Read(this IGnpCommunicationChannel channel, Address destination, Subcommand subcommand)
        => channel.Read(destination, subcommand, PacketData.Empty, channel.DefaultTimeout);

    public static Task<PacketData> Read(this IGnpCommunicationChannel channel, Address destination, Subcommand subcommand, TimeSpan timeout)
        => channel.Read(destination, subcommand, PacketData.Empty, timeout);

    public static Task<PacketData> Read(this IGnpCommunicationChannel channel, Address destination, Subcommand subcommand, PacketData packetData)
        => channel.Read(destination, subcommand, packetData, channel.DefaultTimeout);

    /// <summary>
    /// Sends to the bound address of the default channel with empty data and its default timeout.
    /// </summary>
    public static Task<PacketData> Read(this IDefaultGnpChannel channel, Subcommand subcommand)
        => channel.Read(subcommand, PacketData.Empty, channel.DefaultTimeout);

    /// <summary>The channel with its reads and writes retried; without a strategy, <see cref="RetryStrategy.Default"/>.</summary>
    public static IGnpCommunicationChannel WithRetry(this IGnpCommunicationChannel channel, IRetryStrategy? retryStrategy = null)
        => new RetryingGnpChannel(channel, retryStrategy ?? RetryStrategy.Default);
}

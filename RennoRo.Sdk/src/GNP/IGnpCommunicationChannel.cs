/*
 * Declares the GNP channel: timed reads and writes addressed by destination and subcommand, an
 * observable stream of incoming packets, and an event send.
 */
using System;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.LanvaRen;

namespace RennoRo.Sdk.GNP;

public interface IGnpCommunicationChannel : ICommunicationChannel
{
    TimeSpan DefaultTimeout { get; }

    IObservable<Packet> Events { get; }

    Task<PacketData> Read(Address destination, Subcommand subcommand, PacketData packetData,
        TimeSpan timeout);

    Task Write(Address destination, Subcommand subcommand, PacketData packetData, TimeSpan timeout);

    /// <summary>
    /// Unlike Read and Write, this returns void and takes no timeout, so there is nothing to await.
    /// </summary>
    void SendEvent(Address destination, Subcommand subcommand, PacketData packetData);
}

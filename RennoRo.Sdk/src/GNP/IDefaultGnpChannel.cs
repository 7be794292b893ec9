using System;
using System.Threading.Tasks;
using RennoRo.Sdk.LanvaRen;

namespace RennoRo.Sdk.GNP;

/// <summary>A GNP channel bound to the address of its device, so reads and writes may omit the address.</summary>
public interface IDefaultGnpChannel : IGnpCommunicationChannel
{
    Address Address { get; }

    Task<PacketData> Read(Subcommand subcommand, PacketData packetData, TimeSpan timeout);

    Task Write(Subcommand subcommand, PacketData packetData, TimeSpan timeout);

    void SendEvent(Subcommand subcommand, PacketData packetData);
}

using RennoRo.Sdk.LanvaRen;

namespace RennoRo.Sdk.GNP.PacketTransforms;

/// <summary>Makes a packet that reached the computer through a dongle appear to come from the given address.</summary>
internal sealed class DongleAddressRemapper(Address address) : IEventAddressRemapper
{
    public Packet RemapAddress(Packet packet)
        => packet.Source == address
            ? packet
            : new Packet(new PacketHeader(packet.Destination, address, packet.PacketId, packet.Type, packet.Subcommand, packet.Header.DataLength), packet.Data);
}

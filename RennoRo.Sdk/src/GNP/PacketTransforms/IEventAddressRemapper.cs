/*
 * A single transform step that takes an event Packet and returns a Packet with its address
 * remapped.
 */
using RennoRo.Sdk.LanvaRen;

namespace RennoRo.Sdk.GNP.PacketTransforms;

internal interface IEventAddressRemapper
{
    Packet RemapAddress(Packet packet);
}

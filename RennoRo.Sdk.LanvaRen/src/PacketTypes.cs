/*
 * Holds the four packet types, in read, write, reply, event order.
 */
namespace RennoRo.Sdk.LanvaRen
{
    internal static class PacketTypes
    {
        public static readonly PacketType[] All = new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event };
    }
}

/*
 * Filtered views of the listener's received packets that keep only events or only replies; each
 * subscription subscribes to ReceivedPackets itself.
 */
using System;
using System.Reactive.Linq;

namespace RennoRo.Sdk.LanvaRen;

public static class PacketListenerExtensions
{
	public static IObservable<Packet> EventPackets(this IPacketListener packetListener)
	{
		return packetListener.ReceivedPackets.Where(p => p.Type == PacketType.Event);
	}

	public static IObservable<Packet> ReplyPackets(this IPacketListener packetListener)
	{
		return packetListener.ReceivedPackets.Where(p => p.Type == PacketType.Reply);
	}
}

/*
 * Token-free overload that sends and waits with CancellationToken.None, after rejecting a null
 * dispatcher with ArgumentNullException.
 */
using System;
using System.Threading.Tasks;

namespace RennoRo.Sdk.LanvaRen;

public static class PacketDispatcherExtensions
{
	public static Task<Packet> SendAndWaitForReply(this IPacketDispatcher dispatcher, Packet packet)
	{
		if (dispatcher == null)
			throw new ArgumentNullException(nameof(dispatcher));

		return dispatcher.SendAndWaitForReply(packet, System.Threading.CancellationToken.None);
	}
}

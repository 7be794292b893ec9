/*
 * Waits for the first received packet that matches a predicate, through a PacketWaitHandle over
 * the listener.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.LanvaRen;

public class PacketAwaiter : IPacketAwaiter
{
	private readonly IPacketListener packetListener;

	public PacketAwaiter(IPacketListener packetListener)
	{
		this.packetListener = packetListener;
	}

	public async Task<Packet> WaitFor(Func<Packet, bool> predicate, CancellationToken cancellationToken)
	{
		// Awaiting inside the using keeps the handle alive until the wait ends, then disposes it
		// whether a packet, cancellation or an error ended it.
		using var handle = new PacketWaitHandle(this.packetListener, predicate);
		return await handle.Wait(cancellationToken);
	}
}

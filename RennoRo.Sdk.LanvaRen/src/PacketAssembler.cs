/*
 * Reassembles packets from a stream of byte chunks that may split or join packets. Chunks are
 * buffered under a lock; once at least 4 bytes are held, byte 3 gives the packet length, and when
 * that many bytes are present they are removed, parsed by Packet.Read and published on Packets.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using RennoRo.Sdk.LanvaRen.Utilities;

namespace RennoRo.Sdk.LanvaRen;

public sealed class PacketAssembler
: IPacketAssembler, IDisposable
{
	private const int IndexOfLength = 3;

	private readonly Subject<Packet> packets;
	private readonly IDisposable inputSubscription;
	private readonly object queueLock = new();

	private readonly PacketChunkCollection packetChunks;

	public PacketAssembler(IObservable<byte[]> input)
	{
		this.packets = new Subject<Packet>();
		this.packetChunks = new ();
		this.inputSubscription = input.Subscribe(AddPacketChunk);
	}

	public void Dispose()
	{
		packets.Dispose();
		inputSubscription.Dispose();
	}

	void AddPacketChunk(byte[] data)
	{
		lock (queueLock)
		{
			packetChunks.Add(data);
		}
		ProcessQueue();
	}

	private void ProcessQueue()
	{
		Packet packet;
		lock (queueLock)
		{
			if (packetChunks.DataSize < 4)
				return;

			// Only the low six bits hold the packet length, e.g. a byte of 0x4A gives a 10-byte
			// packet.
			byte packetLength = packetChunks.GetByte(IndexOfLength);
			packetLength = (byte)(packetLength & 0x3F);

			if (packetLength > packetChunks.DataSize)
				return;

			byte[] bytes = packetChunks.RemoveChunksForPacketLength(
					packetLength)
					.SelectMany(c => c)
					.ToArray();
			packet = Packet.Read(bytes);
		}

		// Published outside the lock, then the buffer is checked again so several packets that
		// arrived in one chunk are all emitted.
		packets.OnNext(packet);
		ProcessQueue();
	}
	public IObservable<Packet> Packets => packets.AsObservable();
}

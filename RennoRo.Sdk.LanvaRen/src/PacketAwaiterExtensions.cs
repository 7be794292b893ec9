/*
 * Reply-matching filters on top of IPacketAwaiter; WaitForReplyTo accepts only replies whose
 * PacketId equals the request's.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.LanvaRen;

public static class PacketAwaiterExtensions
{
	public static Task<Packet> WaitForReply(
		this IPacketAwaiter awaiter,
		Predicate<Packet> predicate,
		CancellationToken cancellationToken)
	{
		return awaiter
			.WaitFor(packet => packet.Type == PacketType.Reply && predicate(packet), cancellationToken);
	}

	public static Task<Packet> WaitForReplyTo(
		this IPacketAwaiter awaiter,
		Packet packet,
		CancellationToken cancellationToken)
	{
			// A read expects a reply with the same subcommand and any other request expects an
			// ACK; a NACK with the same id ends the wait in both cases.
			Func<Packet, bool> isMatchingReply = packet.Type == PacketType.Read
				? reply => packet.Subcommand.Equals(reply.Subcommand)
				: reply => reply.Command == Command.Ack;

		return awaiter.WaitForReply(
				reply => packet.PacketId.Equals(reply.PacketId) &&
						(isMatchingReply(reply) || reply.Command == Command.Nack),
				cancellationToken);
	}
}

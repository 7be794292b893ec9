/*
 * Tests PacketDispatcherBase's request and reply matching without hardware. LoopDispatcher's
 * DoSend passes each packet to a device function and pushes that function's answers into a Subject
 * as raw bytes. A PacketAssembler builds packets from those bytes, and the base class sees them
 * through AssembledListener. The tests cover matching on packet id together with subcommand, a
 * nack turning into NackException, silence turning into ReplyTimeoutException, and an empty
 * Utf8String.
 */
using System.Reactive.Subjects;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.LanvaRen.DataTypes;

namespace Tests.Protocols;

public class LanvaRenDispatchTests
{
	/// <summary>
	/// Exposes the assembler's packets through the listener interface that the base dispatcher's
	/// constructor takes.
	/// </summary>
	private sealed class AssembledListener(IPacketAssembler assembler) : IPacketListener
	{
		public IObservable<Packet> ReceivedPackets => assembler.Packets;
	}

	/// Sends each packet to a "device" function; each packet of its answer comes back as raw bytes,
	/// split in two chunks so that the assembler has to join them.
	private sealed class LoopDispatcher(Subject<byte[]> wire, PacketAssembler assembler, Func<Packet, byte[][]> device)
		: PacketDispatcherBase(new AssembledListener(assembler))
	{
		/// <summary>
		/// One Subject is created first and shared: the assembler reads from it and DoSend writes
		/// into it, which closes the loop.
		/// </summary>
		public static LoopDispatcher For(Func<Packet, byte[][]> device)
		{
			var wire = new Subject<byte[]>();
			return new LoopDispatcher(wire, new PacketAssembler(wire), device);
		}

		protected override Task DoSend(Packet packet)
		{
			// The device is given a packet parsed back from its own bytes, so it sees only what
			// the wire format carries.
			foreach (var answer in device(Packet.Read(packet.GetBytes())))
			{
				// Each answer is split after its third byte; a ten-byte answer arrives as three
				// bytes, then seven.
				wire.OnNext(answer[..3]);
				wire.OnNext(answer[3..]);
			}
			return Task.CompletedTask;
		}
	}

	/// <summary>
	/// Builds the matching reply from the request header with CreateReply, holding the given data,
	/// and returns its bytes.
	/// </summary>
	private static byte[] Reply(Packet request, PacketData data) => new Packet(request.Header.CreateReply(data), data).GetBytes();

	[Fact]
	public async Task ReadIsAnsweredByTheReplyWithItsIdAndSubcommand()
	{
		var dispatcher = LoopDispatcher.For(request =>
		{
			// Another reply with the same id but a different subcommand comes first and must not match.
			var other = new Packet(new PacketHeader(request.Source, request.Destination, request.PacketId, PacketType.Reply, IdentSubcommand.SerialNumber, 1), new Raw(9));
			// The mismatched reply is sent first, so a matcher that checked only the packet id
			// would pick it.
			return [other.GetBytes(), Reply(request, new Raw(1, 2, 3))];
		});

		var reply = await dispatcher.SendAndWaitForReply(Packet.CreateReadPacket(IdentSubcommand.Version, Address.Headset1));

		Assert.Equal(IdentSubcommand.Version, reply.Subcommand);
		// The read went to Headset1, so the reply must report that address as its source.
		Assert.Equal(Address.Headset1, reply.Source);
		Assert.Equal(new byte[] { 1, 2, 3 }, reply.Data.GetBytes());
	}

	[Fact]
	public async Task NackBecomesNackExceptionAndSilenceATimeout()
	{
		// The device answers with a nack built from the request header, carrying UnknownSubCmd.
		var nacking = LoopDispatcher.For(request => [new Packet(request.Header.CreateNack(NackSubcommand.UnknownSubCmd)).GetBytes()]);
		var nack = await Assert.ThrowsAsync<NackException>(() => nacking.SendAndWaitForReply(Packet.CreateReadPacket(IdentSubcommand.Version, Address.Base)));
		Assert.Equal(NackSubcommand.UnknownSubCmd, nack.Nack);

		var silent = LoopDispatcher.For(_ => []);
		// The 100 ms limit keeps the wait short, and the exception must name the subcommand of the
		// unanswered read.
		var timeout = await Assert.ThrowsAsync<ReplyTimeoutException>(() => silent.SendAndWaitForReply(Packet.CreateReadPacket(IdentSubcommand.Version, Address.Base), TimeSpan.FromMilliseconds(100), CancellationToken.None));
		Assert.Equal(IdentSubcommand.Version, timeout.Subcommand);
	}

	[Fact]
	public void AnEmptyPayloadReadsAsAnEmptyString()
	{
		// Zero bytes must give an empty string.
		Assert.Equal("", Utf8String.From(Array.Empty<byte>()).Value);
	}
}

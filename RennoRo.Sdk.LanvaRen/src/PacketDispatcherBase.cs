/*
 * Base for packet senders: subclasses supply DoSend and may wrap it with OnBeforeSend and
 * OnAfterSend, which receives the state object OnBeforeSend returned. Each send first rejects null
 * and gives the packet an id from this dispatcher's own sequence. SendAndWaitForReply starts
 * watching for the reply before sending, bounds the wait by a timeout, and turns a NACK reply into
 * a NackException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.LanvaRen;

public abstract class PacketDispatcherBase : IPacketDispatcher
{
	private readonly IPacketAwaiter awaiter;
	private readonly PacketIdSequence packetIdSequence = PacketIdSequence.New();

	protected PacketDispatcherBase(IPacketListener listener)
		: this(new PacketAwaiter(listener))
	{ }

	/// <summary>
	/// Default wait for a reply; passing TimeSpan.Zero to SendAndWaitForReply also selects this
	/// value.
	/// </summary>
	public TimeSpan ReplyTimeout { get; set; } = TimeSpan.FromSeconds(2.5);

	protected PacketDispatcherBase(IPacketAwaiter awaiter)
	{
		this.awaiter = awaiter;
	}

	public async Task Send(Packet packet)
	{
		this.PrepareSend(packet);
		var state = await this.OnBeforeSend(packet);
		try
		{
			await this.DoSend(packet);
		}
		finally
		{
			await this.OnAfterSend(state);
		}
	}

	public Task<Packet> SendAndWaitForReply(Packet packet, CancellationToken token)
	{
		return this.SendAndWaitForReply(packet, this.ReplyTimeout, token);
	}

	public async Task<Packet> SendAndWaitForReply(
		Packet packet,
		TimeSpan timeout,
		CancellationToken token)
	{
		this.PrepareSend(packet);

		var state = await this.OnBeforeSend(packet);

		if (timeout == TimeSpan.Zero)
			timeout = this.ReplyTimeout;

		using var timeoutToken = new CancellationTokenSource(timeout);

		using var replyCancellation =
			CancellationTokenSource
			.CreateLinkedTokenSource(token, timeoutToken.Token);

		// The wait is set up before DoSend so that a reply arriving quickly is not missed.
		Task<Packet> replyTask = awaiter
				.WaitForReplyTo(packet, replyCancellation.Token);

		Packet reply;
		try
		{
			try
			{
				await this.DoSend(packet);
				reply = await replyTask;
			}
			catch (TaskCanceledException)
			{
				// Only expiry of the timeout becomes ReplyTimeoutException; cancellation through
				// the caller's token is rethrown unchanged.
				if (timeoutToken.IsCancellationRequested)
				{
					throw new ReplyTimeoutException(packet.Subcommand, timeout);
				}
				throw;
			}
		}
		finally
		{
			// Ends a wait that a failed send left open; a finished wait is not affected.
			replyCancellation.Cancel();
			await OnAfterSend(state);
		}

		if (reply.Subcommand is NackSubcommand nackSubcommand)
		{
			throw new NackException(packet.Header, nackSubcommand);
		}

		return reply;
	}

	protected virtual Task<object> OnBeforeSend(Packet packet) => Task.FromResult<object>(null);
	protected virtual Task OnAfterSend(object state) => Task.CompletedTask;
	protected abstract Task DoSend(Packet packet);
	private void PrepareSend(Packet packet)
	{
		if (packet is null)
			throw new ArgumentNullException(nameof(packet));

		packet.EnsureId(this.packetIdSequence);
	}
}

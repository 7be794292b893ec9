/*
 * Sends a packet, either alone or then awaiting a reply packet. One reply overload takes its own
 * timeout, and ReplyTimeout exposes a timeout value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.LanvaRen
{
    public interface IPacketDispatcher
    {
        TimeSpan ReplyTimeout { get; }

        Task Send(Packet packet);

        Task<Packet> SendAndWaitForReply(Packet packet, CancellationToken token);

        Task<Packet> SendAndWaitForReply(Packet packet, TimeSpan timeout, CancellationToken token);
    }
}

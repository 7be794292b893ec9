/*
 * Returns a task for a packet that satisfies the predicate, cancellable by token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.LanvaRen
{
    public interface IPacketAwaiter
    {
        Task<Packet> WaitFor(Func<Packet, bool> predicate, CancellationToken cancellationToken);
    }
}

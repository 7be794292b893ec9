/*
 * Internal disposable handle whose Wait yields a task for a packet, cancellable by token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoRo.Sdk.LanvaRen
{
    internal interface IPacketWaitHandle : IDisposable
    {
        Task<Packet> Wait(CancellationToken cancellationToken);
    }
}

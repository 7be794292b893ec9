/*
 * Waits for the first received packet that passes a filter and exposes it as a task. The
 * subscription starts in the constructor, so a matching packet that arrives before Wait is called
 * still completes the task.
 */
using System;
using System.Threading;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RennoRo.Sdk.LanvaRen
{
    internal sealed class PacketWaitHandle : IPacketWaitHandle, IDisposable
    {
        private readonly IDisposable listenerSubscription;
        private readonly TaskCompletionSource<Packet> responseTask;
        private CancellationTokenRegistration cancellationRegistration;

        public PacketWaitHandle(IPacketListener packetListener, Func<Packet, bool> isMatchingPacket)
        {
            responseTask = new TaskCompletionSource<Packet>();
            
            listenerSubscription = packetListener.ReceivedPackets
                                                 .Where(isMatchingPacket)
                                                 .Take(1)
                                                 .Subscribe(response => responseTask.TrySetResult(response));
        }

        public Task<Packet> Wait(CancellationToken cancellationToken)
        {
            // Dispose releases the registration, so a long-lived token does not keep the task.
            cancellationRegistration = cancellationToken.Register(() => responseTask.TrySetCanceled(CancellationToken.None));
            return responseTask.Task;
        }

        public void Dispose()
        {
            cancellationRegistration.Dispose();
            listenerSubscription.Dispose();
        }
    }
}

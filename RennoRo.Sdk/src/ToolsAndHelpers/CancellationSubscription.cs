/*
 * Ties a CancellationToken to a disconnect signal. The factory methods subscribe to the
 * IDisconnectable's or monitor's unit stream and cancel a fresh token source on its first
 * emission. Callers hand CancellationToken to work that should stop on disconnect, then Dispose to
 * end the subscription and release the source.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using RennoRo.Sdk.ConnectionDetection;

namespace RennoRo.Sdk.ToolsAndHelpers
{
    internal sealed class CancellationSubscription : IDisposable
    {
        private readonly CancellationTokenSource cancellationTokenSource;
        private readonly IDisposable disconnectSubscription;

        private CancellationSubscription(
            CancellationTokenSource cancellationTokenSource,
            IDisposable disconnectSubscription)
        {
            this.cancellationTokenSource = cancellationTokenSource;
            this.disconnectSubscription = disconnectSubscription;
        }

        public static CancellationSubscription From(IDisconnectable disconnectable)
            => From(disconnectable.OnDisconnect);

        public static CancellationSubscription From(IDisconnectMonitor disconnectMonitor)
            => From(disconnectMonitor.Disconnect);

        private static CancellationSubscription From(IObservable<Unit> disconnect)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            // Take(1) means only the first disconnect cancels, after which the subscription
            // completes.
            var sub = disconnect.Take(1).Subscribe(_ => cancellationTokenSource.Cancel());

            return new CancellationSubscription(cancellationTokenSource, sub);
        }

        public CancellationToken CancellationToken => cancellationTokenSource.Token;
        public bool IsCancellationRequested => cancellationTokenSource.IsCancellationRequested;

        public void Dispose()
        {
            // The subscription is dropped before the source is disposed, so a disconnect arriving
            // now cannot call Cancel on a disposed source.
            disconnectSubscription.Dispose();
            cancellationTokenSource.Dispose();
        }
    }
}

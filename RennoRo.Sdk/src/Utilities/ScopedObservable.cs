using System;
using System.Reactive.Subjects;

namespace RennoRo.Sdk.Utilities
{
    /// <summary>
    /// Wraps a <see cref="IConnectableObservable{T}" /> and forwards subscriptions to the wrapped observable.
    /// When this instance is disposed, the connection to the underlying observable will be disposed as well.
    /// </summary>
    /// <typeparam name="T">The type of items.</typeparam>
    internal sealed class ScopedObservable<T> : IObservable<T>, IDisposable
    {
        private IConnectableObservable<T> hotSource;

        private readonly IDisposable subscription;

        public ScopedObservable(IConnectableObservable<T> connectable)
        {
            hotSource = connectable;
            // Connect runs here, so the source is subscribed from construction on rather than from
            // the first Subscribe. Disposing this instance disconnects it.
            subscription = hotSource.Connect();
        }

        /// <summary>
        /// Disconnects from the wrapped observable.
        /// Any active subscriptions will be unsubscribed.
        /// </summary>
        public void Dispose() => subscription.Dispose();

        /// <summary>
        /// Observers see only what the connectable emits or replays after they subscribe.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer)
            => hotSource.Subscribe(observer);
    }
}

using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace RennoRo.Sdk.Utilities
{
    /// <summary>
    /// Defines useful extensions methods for converting one concrete (hot or cold) <see cref="IObservable{T}" />
    /// to a <see cref="ScopedObservable{T}" />.
    /// </summary>
    internal static class ScopedObservableExtensions
    {
        /// <summary>
        /// Subscribes to just the first item emitted by the observable (or the next one that occurs if nothing has been emitted yet),
        /// replays that item to all new subscribers if no new values have been emitted.
        /// After the first item has been handled, all subsequent items will be ignored.
        /// </summary>
        /// <typeparam name="T">The underlying type of the observable.</typeparam>
        /// <param name="source">The source observable.</param>
        /// <returns>A scoped observable, which can subscribe only to the first item emitted on <see paramref="source" />.</returns>
        public static ScopedObservable<T> ListenForFirst<T>(this IObservable<T> source)
            => source.Take(1).Replay(1).Hot();

        /// <summary>
        /// Gets the first value emitted by the observable matching the predicate (or the next one that occurs if nothing has been emitted yet),
        /// replays that item to all new subscribers if no new values have been emitted.
        /// After the first item has been handled, all subsequent items will be ignored.
        /// </summary>
        /// <typeparam name="T">The underlying type of the observable.</typeparam>
        /// <param name="source">The source observable.</param>
        /// <returns>A scoped observable, which can subscribe only to the first item emitted on <see paramref="source" />.</returns>
        public static ScopedObservable<T> ListenForFirst<T>(this IObservable<T> source, Func<T, bool>? predicate)
            => source.Where(predicate!).ListenForFirst();

        /// <summary>
        /// Wraps a <see cref="IConnectableObservable{T}" /> in a <see cref="ScopedObservable{T}" />,
        /// implicitly subscribing to values emitted on the wrapped observable.
        /// When this instance is disposed, the connection to the underlying observable will be disposed as well.
        /// </summary>
        /// <typeparam name="T">The underlying type of the observable.</typeparam>
        /// <param name="source">A connectable, which has been connected.</param>
        /// <returns>A scoped observable, which forwards subscriptions to <see paramref="source" />.</returns>
        public static ScopedObservable<T> Hot<T>(this IConnectableObservable<T> source)
            => new(source);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.ToolsAndHelpers
{
    /// <summary>
    /// Holds items from newItems until each disconnects. Each entry keeps its disconnect
    /// subscription, which is disposed on removal or on Dispose.
    /// </summary>
    internal sealed class ObservableCollection<T> : IObservableCollection<T>, IDisposable where T : class, IDisconnectable
    {
        private readonly Subject<T> remove = new();
        /// <summary>
        /// Lists are replaced, never edited in place. Each change copies Value, edits the copy and
        /// pushes it, so an emitted list never changes afterwards.
        /// </summary>
        private readonly BehaviorSubject<List<(T item, IDisposable subscription)>> items = new(new List<(T, IDisposable)>());

        private readonly IDisposable addedSubscription;
        private readonly IDisposable removedSubscription;
        private readonly ILogger? logger;

        /// <summary>
        /// Gets an observable sequence of elements which will be published when a new element is added to the collection.
        /// Elements can be emitted only once, so after an element has been emitted, it will no longer be emitted if it is re-added.
        /// For re-subscribes to the same item, a unique instance is emitted to avoid equality. This is to ensure the subscriber always receives a new item, so
        /// it can perform re-subscription logic.
        /// Subscribers will be unsubscribed implicitly on disposal of this <see cref="ObservableCollection{T}" />.
        /// </summary>
        public IObservable<T> ItemAdded { get; private set; }

        /// <summary>
        /// Gets an observable sequence of elements which will be published when an element is removed from the collection.
        /// A "removal" represents an internal SDK action of unsubscribing from an item's disconnect event, so an item
        /// can technically be removed before or after it has been physically removed.
        /// This is useful for filtering out elements which are no longer of interest.
        /// Subscribers will be unsubscribed implicitly on disposal of this <see cref="ObservableCollection{T}" />.
        /// </summary>
        public IObservable<T> ItemRemoved => remove;

        /// <summary>
        /// Each emission is a new List, so callers may modify it.
        /// </summary>
        public IObservable<List<T>> ItemList =>
            RxHelpers.Share(items.Select(list => list.Select(tuple => tuple.item).ToList()));

        public ObservableCollection(IObservable<T> newItems, ILogger? logger = null)
        {
            ItemAdded = RxHelpers.Share(newItems.Select(t =>
            {
                try
                {
                    // A null, duplicate or failing item is logged and mapped to null, and
                    // WhereNotNull drops it. One bad item does not end the stream.
                    return AddItem(t);
                }
                catch (Exception e)
                {
                    // This is the constructor parameter, because this.logger is only assigned at
                    // the end of the constructor.
                    logger?.WriteException(e, StackLayer.NetLib);
                }
                return null;
            }).WhereNotNull());

            // This Subscribe is the main thing that makes this a _hot_ observable collection
            addedSubscription = ItemAdded.Subscribe(
                newItem =>
                {
                },
                Noop.Param,
                () =>
                {
                    // When newItems completes, both subjects complete too. An error from newItems
                    // goes to Noop.Param and completes neither.
                    items.OnCompleted();
                    remove.OnCompleted();
                });

            removedSubscription = ItemRemoved.Subscribe();

            this.logger = logger;
        }

        /// <summary>
        /// Returns a copy, detached from later changes.
        /// </summary>
        public List<T> GetValue() => items.Value.Select(tuple => tuple.item).ToList();
        
        private T AddItem(T toAdd)
        {
            if (toAdd == null)
                throw new SdkUsageException("Cannot add null items to an ObservableCollection.");

            var tempItems = items.Value.ToList();
            // Matching uses IsEqual, not Equals. The throw is caught and logged in the ItemAdded
            // projection.
            if (tempItems.Any(item => item.item.IsEqual(toAdd)))
                throw new UnexpectedException($"This item has already been added: {toAdd}");

            var disconnectSub = new SingleAssignmentDisposable();
            tempItems.Add((toAdd, disconnectSub));
            items.OnNext(tempItems);

            // Subscribe to disconnects, so we may remove the item and handle its dispose. The item is
            // listed first, so one that is already disconnected is removed again at once.
            disconnectSub.Disposable = toAdd.OnDisconnect.Take(1)
                .Subscribe(_ => RemoveItem(toAdd));

            return toAdd;
        }
        
        private void RemoveItem(T itemToRemove)
        {
            try
            {
                var tempItems = items.Value.ToList();
                var item = tempItems.Find(i => i.item.IsEqual(itemToRemove));
                // Find returns default when nothing matches, which is a tuple with both fields
                // null.
                if (item.item == null && item.subscription == null)
                {
                    throw new UnexpectedException($"Item not found and therefore cannot be removed: {itemToRemove}");
                }

                tempItems.Remove(item);

                // The list update and ItemRemoved come before disposal, so ItemRemoved observers
                // still receive an undisposed item.
                items.OnNext(tempItems);

                remove.OnNext(itemToRemove);

                (item.item as IDisposable)?.Dispose();
                item.subscription.Dispose();
            }
            catch (Exception e)
            {
                // Failures are only logged, so a disconnect callback never throws.
                logger?.Error(e, $"Failed to remove {typeof(T).Name}");
            }
        }

        public void Dispose()
        {
            // Unsubscribing first stops new items being added during teardown.
            addedSubscription.Dispose();
            removedSubscription.Dispose();

            // The snapshot is taken before disposal, because a disposed BehaviorSubject throws on
            // Value.
            var tempItems = items.Value.ToList();
            items.Dispose();

            remove.Dispose();

            // Remaining items are disposed without an ItemRemoved signal, since remove is already
            // disposed.
            foreach (var item in tempItems)
            {
                (item.item as IDisposable)?.Dispose();
                item.subscription.Dispose();
            }
        }
    }
}

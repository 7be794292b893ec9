using System;
using System.Collections.Generic;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.ToolsAndHelpers;

/// <summary>
///     An observable collection is an ordinary collection that in addition provides observables allowing
///     tracking changes to the collection.
/// </summary>
/// <typeparam name="T">The type of the items in the list</typeparam>
internal interface IObservableCollection<T> : IDisposable
{
    /// <summary>
    ///     Observable raising any time an item is added to the collection.
    /// </summary>
    IObservable<T> ItemAdded { get; }

    /// <summary>
    ///     Observable raising any time an item is removed from the collection.
    /// </summary>
    IObservable<T> ItemRemoved { get; }

    /// <summary>
    ///     Observable raising any time an item is added or removed from the collection.
    ///     The list contains all items currently in the collection.
    /// </summary>
    IObservable<List<T>> ItemList { get; }

    /// <summary>
    ///     Returns the current collection.
    /// </summary>
    List<T> GetValue();
}

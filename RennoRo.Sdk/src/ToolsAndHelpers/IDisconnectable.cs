using System;
using System.Reactive;

namespace RennoRo.Sdk.ToolsAndHelpers;

public interface IDisconnectable : IEquatable<IDisconnectable>
{
    /// <summary>
    /// Fires when the communication channel is disconnected.
    /// </summary>
    IObservable<Unit> OnDisconnect { get; }

    /// <summary>
    /// IsEqual sits beside IEquatable.Equals, so implementations should keep the two consistent.
    /// </summary>
    bool IsEqual(IDisconnectable obj);
    bool IsConnected { get; }
}

using System;

namespace RennoRo.Sdk.Logging;

/// <summary>
///     Observable list of <see cref="Core.LogEvent" />s.
/// </summary>
public interface ILogSource
{
    /// <summary>
    ///     Observable <see cref="Core.LogEvent" /> list. On subscribe the entire log for current session is emitted. Any
    ///     LogEvents logged after subscribing to the list is then emitted aswell.
    /// </summary>
    IObservable<Core.LogEvent> Events { get; }
}

using System;
using System.Reactive;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl;

internal interface ICallState : IDisposable
{
    /// <summary>
    /// The exact internal state as a whole which can be used to deduct all public states.
    /// </summary>
    IObservable<InternalState> InternalState { get; }
    
    /// <summary>
    /// Synchronous read of the latest state, for code that cannot subscribe.
    /// </summary>
    InternalState CurrentState { get; }
    IObservable<int> OngoingCalls { get; }
    IObservable<bool> CallActive { get; }
    IObservable<bool> RingState { get; }
    IObservable<MuteState> MuteState { get; }
    IObservable<HoldState> HoldState { get; }

    IObservable<Unit> SwapEvents { get; }
    /// <summary>
    /// Takes a function of the current state, not a new state, so each change is computed from the
    /// latest value.
    /// </summary>
    void TransitionTo(Func<InternalState, InternalState> stateChange);
    void ClearIgnoredSignals();
    void AlwaysIgnore(params SignalType[] signalTypes);
    bool ShouldIgnore(ICallControlSignal signal);
}

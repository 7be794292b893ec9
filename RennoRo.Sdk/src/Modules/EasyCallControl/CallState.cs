using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// The call state of one call control instance; each public stream is derived from the one
/// internal state and emits only on change.
/// </summary>
internal sealed class CallState : ICallState
{
    private readonly BehaviorSubject<InternalState> state = new(new InternalState());
    private readonly object gate = new();
    private SignalType[] alwaysIgnored = [];

    public IObservable<InternalState> InternalState => state.AsObservable();
    public InternalState CurrentState => state.Value;
    public IObservable<int> OngoingCalls => Select(s => s.OngoingCalls);
    public IObservable<bool> CallActive => Select(s => s.OngoingCalls > 0);
    public IObservable<bool> RingState => Select(s => s.IncomingCall == IncomingCallState.AwaitingResponse);
    public IObservable<MuteState> MuteState => Select(s => s.MuteState);
    public IObservable<HoldState> HoldState => Select(s => s.HoldState);
    public IObservable<Unit> SwapEvents => Select(s => s.SwapToggle).Skip(1).Select(_ => Unit.Default);

    /// <summary>
    /// Ringing with no ongoing call counts as idle, so a teardown then has no call to end.
    /// </summary>
    public bool IsIdle => CurrentState.OngoingCalls == 0;

    public void TransitionTo(Func<InternalState, InternalState> stateChange)
    {
        lock (gate)
        {
            state.OnNext(stateChange(state.Value));
        }
    }

    public void ClearIgnoredSignals() => TransitionTo(s => s with { IgnoreSignals = [] });

    public void AlwaysIgnore(params SignalType[] signalTypes) => alwaysIgnored = [..alwaysIgnored, ..signalTypes];

    public bool ShouldIgnore(ICallControlSignal signal) =>
        alwaysIgnored.Contains(signal.Type) || CurrentState.IgnoreSignals.Contains((signal.Type, signal.Value));

    /// <summary>
    /// Completes every stream; the state keeps its last value and changes no more.
    /// </summary>
    public void UnsubscribeState() => state.OnCompleted();

    public void Dispose() => UnsubscribeState();

    private IObservable<T> Select<T>(Func<InternalState, T> selector) => state.Select(selector).DistinctUntilChanged();
}

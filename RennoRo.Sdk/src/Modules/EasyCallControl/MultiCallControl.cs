/*
 * Multi-call variant of the base control. It republishes call count, hold state and swap requests
 * from the shared call state. It forwards start, accept, hold, resume and end-all to the call
 * state controller, each marked as a softphone action.
 */
using System.Reactive;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// Represents a call control instance that allows manipulation of multiple calls.
/// </summary>
internal partial class MultiCallControl : EasyCallControlBase, IMultiCallControl
{
    /// <summary>
    /// Typed as the concrete CallStateController because the base class keeps its own controller
    /// field private.
    /// </summary>
    private CallStateController callStateController;

    public IObservable<int>        OngoingCalls { get; }
    public IObservable<HoldState> HoldState   { get; }
    public IObservable<Unit>       SwapRequest  { get; }

    public MultiCallControl(
        IConnection                     connection,
        IObservable<Unit>                onDisconnect,
        IObservable<ICallControlSignal> deviceSignals,
        CallStateController             callStateController,
        ICallState                      callState,
        ILogger                         logger)
        : base(connection, onDisconnect, deviceSignals, callStateController, callState, logger)
    {
        this.callStateController = callStateController;
        OngoingCalls             = callState.OngoingCalls;
        HoldState                = callState.HoldState;
        SwapRequest              = callState.SwapEvents;
    }

    public override Task StartCall() => callStateController.StartCall(SignalSource.Softphone);

    /// <summary>
    /// The default behavior is EndCurrent, the only behavior the single-call control ever passes.
    /// </summary>
    public Task AcceptIncomingCall(
        AcceptIncomingCallBehavior behavior = AcceptIncomingCallBehavior.EndCurrent
    ) => callStateController.AcceptIncomingCall(behavior, SignalSource.Softphone);

    public Task Hold()   => callStateController.SetHold(Types.HoldState.OnHold, SignalSource.Softphone);
    public Task Resume() => callStateController.SetHold(Types.HoldState.NotOnHold, SignalSource.Softphone);
    /// <summary>
    /// EndAll is the multi-call action for ending every call; the inherited EndCall issues a single
    /// end request.
    /// </summary>
    public Task EndAll() => callStateController.EndAllCalls(SignalSource.Softphone);
}

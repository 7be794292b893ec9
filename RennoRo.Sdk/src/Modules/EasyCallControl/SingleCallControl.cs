using System.Reactive;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// Represents a call control instance that allows manipulation of a single call.
/// </summary>
internal class SingleCallControl : EasyCallControlBase, ISingleCallControl
{
    private readonly ICallStateController callStateController;

    /// <summary>
    /// Initializes a new instance of the <see cref="SingleCallControl"/> class.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="onDisconnect">The signal that indicates disconnection.</param>
    /// <param name="deviceSignals">The signals received from the device.</param>
    public SingleCallControl(
        IConnection                     connection,
        IObservable<Unit>                onDisconnect,
        IObservable<ICallControlSignal> deviceSignals,
        ICallStateController            callStateController,
        ICallState callState,
        ILogger logger)
        : base(connection, onDisconnect, deviceSignals, callStateController, callState, logger)
    {
        // The base keeps its own private reference to the same controller; this copy lets the
        // subclass read CurrentState.
        this.callStateController = callStateController;
        CallActive               = callState.CallActive;

        // Flash signals are one-off events without a state. Exclude them by default.
        callState.AlwaysIgnore(SignalType.Flash);
    }

    public IObservable<bool> CallActive { get; }

    public override async Task StartCall()
    {
        // Only one call is allowed here, so starting while one is ongoing throws SingleActiveCall
        // before anything reaches the controller.
        if (callStateController.CurrentState.OngoingCalls == 1)
        {
            throw CallControlError.SingleActiveCall;
        }

        await callStateController.StartCall(SignalSource.Softphone);
    }

    /// <summary>
    /// Always ends the current call, because this control cannot hold two calls.
    /// </summary>
    public Task AcceptIncomingCall() =>
        callStateController.AcceptIncomingCall(
            AcceptIncomingCallBehavior.EndCurrent,
            SignalSource.Softphone
        );
}

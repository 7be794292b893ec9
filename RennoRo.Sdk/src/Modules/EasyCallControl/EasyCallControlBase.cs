/*
 * Exposes softphone-side call actions on top of an ICallStateController, marking each as coming
 * from SignalSource.Softphone, and republishes mute and ring streams from the shared call state.
 * The constructor subscribes a one-shot teardown to disconnect, then builds a SignalRouter over
 * the same call state and controller and starts its listeners. Teardown ends calls, tears down the
 * controller and then disposes it, in that order. SetInitialState reaches a requested starting
 * state by issuing real start, end, mute and hold requests through the controller.
 */
using System.Reactive;
using System.Reactive.Linq;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// Base class for call control implementations.
/// </summary>
internal abstract class EasyCallControlBase : IEasyCallControlBase
{
    private readonly ICallStateController callStateController;
    private readonly ILogger logger;

    protected EasyCallControlBase(
        IConnection connection,
        IObservable<Unit>                onDisconnect,
        IObservable<ICallControlSignal> deviceSignals,
        ICallStateController callStateController,
        ICallState callState,
        ILogger logger
    )
    {
        this.logger = logger;
        Connection  = connection;
        OnDisconnect = onDisconnect;
        MuteState    = callState.MuteState;
        RingState    = callState.RingState;
        this.callStateController = callStateController;

        // The first disconnect triggers teardown without trying to release the call lock.
        // TakeUntil drops the subscription once the controller reports its own teardown, so a
        // later disconnect does not start a second one.
        OnDisconnect
            .Take(1)
            .TakeUntil(this.callStateController.OnTeardown)
            .Subscribe(async _ => await Teardown(false));

        SignalRouter =
            new SignalRouter(callState, callStateController, deviceSignals, logger);
        // Listeners start inside the constructor, so the router handles device signals as soon as
        // the instance is built.
        SignalRouter.SetupSignalListeners();
    }

    internal SignalRouter SignalRouter { get; private set; }
    public    IConnection Connection   { get; }
    public    IObservable<Unit> OnDisconnect { get; }
    public    IObservable<MuteState> MuteState { get; }
    public    IObservable<bool>      RingState { get; }

    public    Task EndCall() => callStateController.EndCall(SignalSource.Softphone);

    public Task Mute() => callStateController.SetMute(Types.MuteState.Muted, SignalSource.Softphone);

    public Task Unmute() => callStateController.SetMute(Types.MuteState.Unmuted, SignalSource.Softphone);

    public Task RejectIncomingCall() => callStateController.RejectIncomingCall();

    public Task<bool> SignalIncomingCall(int ringTimeout = 25000) =>
        callStateController.SignalIncomingCall(ringTimeout);

    /// <summary>
    /// Calls are ended before the controller is torn down, and the controller is disposed last. The
    /// disconnect path passes false here.
    /// </summary>
    public async Task Teardown(bool tryReleaseCallLock = true)
    {
        callStateController.EndAllCalls(SignalSource.Softphone);

        await callStateController.Teardown(tryReleaseCallLock);

        callStateController.Dispose();
    }

    public async Task SetInitialState(uint ongoingCalls, bool muted = false, bool onHold = false)
    {
        // A call count of zero combined with muted or on hold is rejected. The error is logged
        // before the throw.
        if (ongoingCalls == 0 && (muted || onHold))
        {
            var msg = "Unable to set initial state: " +
                      "IsMuted or IsOnHold cannot be true unless a call is started.\n" +
                      $"Set CallActive to true for SingleCallControl, or OngoingCalls to 1 or more for {nameof(MultiCallControl)}.";
            logger.Write(msg, LogLevel.Error, StackLayer.NetLib);
            throw new SdkUsageException(msg);
        }

        // With no calls requested, one call is started and then ended repeatedly until the
        // controller reports zero ongoing calls. A throwing EndCall exits the loop early.
        if (ongoingCalls == 0)
        {
            await callStateController.StartCall(SignalSource.Softphone);
            
            // We assume that if the EndCall fails, it is because the bud is trying to determine the call-state
            // due to an in-flight Busy-out. The next signal will be a failed EndCall. and when that happens
            // there is no point in trying to end a call via the SDK. infinite loop protection is provided by the
            // check for Ongoing calls
            do
            {
                try
                {
                    await callStateController.EndCall(SignalSource.Softphone);
                }
                catch (Exception)
                {
                    break;
                }
            } while (callStateController.CurrentState.OngoingCalls > 0);

            return;
        }

        // Start the requested number of calls, muted if wanted
        for (var i = 0U; i < ongoingCalls; i++)
        {
            await callStateController.StartCall(SignalSource.Softphone);
        }

        var muteState = muted ? Types.MuteState.Muted : Types.MuteState.Unmuted;
        await callStateController.SetMute(muteState, SignalSource.Softphone);

        var holdState = onHold ? HoldState.OnHold : HoldState.NotOnHold;
        await callStateController.SetHold(holdState, SignalSource.Softphone);
    }

    public abstract Task StartCall();
}

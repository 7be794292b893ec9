using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using RennoRo.Sdk.Modules.CallControl;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Helpers;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.Commands;

/// <summary>
///     Handler responsible for the hook and hold state of the calls. Its methods run inside the
///     command queue and do not queue themselves.
/// </summary>
internal class HookHandler
{
    private readonly ICallControl callControl;
    private readonly ICallState callState;
    private readonly CallLockHandler callLockHandler;
    private readonly AwaitSignals awaitSignals;

    public HookHandler(ICallControl callControl, ICallState callState, CallLockHandler callLockHandler,
        AwaitSignals awaitSignals)
    {
        this.callControl = callControl;
        this.callState = callState;
        this.callLockHandler = callLockHandler;
        this.awaitSignals = awaitSignals;
    }

    /// <summary>
    /// A new call goes off hook, unmuted and not on hold; a call that was active before it waits
    /// behind it.
    /// </summary>
    public async Task StartCall(SignalSource source)
    {
        var current = callState.CurrentState;
        if (source.FromSoftphone && current.IncomingCall == IncomingCallState.AwaitingResponse)
            throw CallControlError.CannotStartCallWhenRinging;

        await callLockHandler.TakeCallLock();
        var echo = AwaitHookEcho(source, true);
        callControl.OffHook(true);
        if (current.MuteState == MuteState.Muted) callControl.Mute(false);
        if (current.HoldState == HoldState.OnHold) callControl.Hold(false);

        callState.TransitionTo(s => s with
        {
            OngoingCalls = s.OngoingCalls + 1, MuteState = MuteState.Unmuted, HoldState = HoldState.NotOnHold
        });
        await echo;
    }

    /// <summary>
    /// Ends the current call. The device goes on hook with the last call; while calls remain it
    /// stays off hook, and its hold state is left as the softphone set it.
    /// </summary>
    public async Task EndCall(SignalSource source)
    {
        var current = callState.CurrentState;
        if (current.OngoingCalls == 0)
            throw current.IncomingCall == IncomingCallState.AwaitingResponse
                ? CallControlError.CannotEndCallWhenRinging
                : CallControlError.CannotEndCallWhenIdle;

        if (current.OngoingCalls > 1)
        {
            callState.TransitionTo(s => s with { OngoingCalls = s.OngoingCalls - 1 });
            return;
        }

        var echo = AwaitHookEcho(source, false);
        callControl.OffHook(false);
        callState.TransitionTo(s => s with
        {
            OngoingCalls = 0, MuteState = MuteState.NoOngoingCalls, HoldState = HoldState.NoOngoingCalls
        });
        await echo;
        await callLockHandler.ReleaseCallLock();
    }

    public async Task EndAllCalls(SignalSource source)
    {
        for (var calls = callState.CurrentState.OngoingCalls; calls > 0; calls--)
        {
            await EndCall(source);
        }
    }

    /// <summary>
    /// Keeps the device off hook, so that an on-hook from the device leaves the calls as they are.
    /// </summary>
    public void OffHook()
    {
        callControl.OffHook(true);
    }

    /// <summary>
    /// Nothing is sent when the hold state already matches. A device request outside a call is
    /// dropped, as the device has nothing to hold.
    /// </summary>
    public void SetHold(HoldState holdState, SignalSource source)
    {
        if (callState.CurrentState.OngoingCalls == 0)
        {
            if (source.FromDevice) return;
            throw holdState == HoldState.OnHold ? CallControlError.CannotHoldWhenIdle : CallControlError.CannotResumeWhenIdle;
        }

        if (callState.CurrentState.HoldState == holdState) return;

        callControl.Hold(holdState == HoldState.OnHold);
        callState.TransitionTo(s => s with { HoldState = holdState });
    }

    public void ToggleHold(SignalSource source)
    {
        SetHold(callState.CurrentState.HoldState == HoldState.OnHold ? HoldState.NotOnHold : HoldState.OnHold, source);
    }

    /// <summary>
    /// The device answers a hook change of the softphone with the same hook switch value; that
    /// echo is awaited and ignored, so it is not taken as a request from the device.
    /// </summary>
    private Task AwaitHookEcho(SignalSource source, bool offHook)
    {
        return source.FromSoftphone
            ? awaitSignals.Listen([(SignalType.HookSwitch, offHook)]).ToTask()
            : Task.CompletedTask;
    }
}

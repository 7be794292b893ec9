/*
 * Represents one live call on the device when several calls can exist at once. It listens for
 * device requests aimed at its own call id and for mute changes. It reacts by driving the channel,
 * updating the shared call state, and moving its PhoneCallContext to a held state. Each such move
 * disposes this object and its subscriptions, so no further events reach it.
 */
using System;
using System.Reactive.Linq;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal class ActiveCall : PhoneCall
{
    private readonly IDisposable[] subscriptions;

    public ActiveCall(ILogger logger, IEasyCallControlChannel callControlChannel, PhoneCallContext context, ICallState callState,
        string callId) : base(logger, callControlChannel, context, callState, callId)
    {
        // Mute events are not filtered by call id, so the active call updates the shared mute
        // state for any mute change. The swap filter matches on the id of the call to be held.
        subscriptions =
        [
            CallControlChannel.Muted.Subscribe(OnMuteStateChanged),
            callControlChannel.EndCallRequested.Where(r => r.CallId == callId).Subscribe(OnEndCallRequested),
            callControlChannel.HoldRequested.Where(r => r.CallId == callId).Subscribe(OnHoldRequested),
            CallControlChannel.SwapRequested.Where(s => s.HoldCallId == callId).Subscribe(OnSwapRequested)
        ];
    }

    public override MultiCallControlState State => MultiCallControlState.ActiveCall;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            foreach (var subscription in subscriptions)
            {
                subscription.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Starting another call first puts this one on hold. StartNewCall then creates and activates a
    /// separate context for the new call.
    /// </summary>
    public override void StartCall()
    {
        CallControlChannel.Hold(CallId);
        Context.SetStateToOnHold();
        StartNewCall();
    }

    public override void EndCall()
    {
        CallControlChannel.EndCall(CallId);
        OnCallEnded();
        // The calls that remain are on hold.
        if (CallState.CurrentState.OngoingCalls > 0) CallState.TransitionTo(s => s with {HoldState = HoldState.OnHold});
    }

    /// <summary>
    /// Device-reported mute changes update only the shared state and send no command back to the
    /// device.
    /// </summary>
    private void OnMuteStateChanged(MuteEvent muteEvent)
    {
        if (muteEvent.IsMuted)
            OnMuted();
        else
            OnUnmuted();
    }

    private void OnEndCallRequested(EndCallRequestedEvent endCallEvent)
    {
        EndCall();
    }

    private void OnHoldRequested(HoldRequestedEvent holdRequestedEvent)
    {
        Hold();
    }

    /// <summary>
    /// SetStateToOnHold disposes this instance, but the following lines still run using the Context
    /// and CallState references. SwapIn then resumes the other call, and the swap flag is flipped.
    /// </summary>
    private void OnSwapRequested(SwapRequestedEvent swapRequestedEvent)
    {
        CallControlChannel.Hold(CallId);
        Context.SetStateToOnHold();
        Context.SwapIn(swapRequestedEvent.ResumeCallId);
        CallState.TransitionTo(s => s with {SwapToggle = s.ToggleSwap()});
    }

    private void OnMuted()
    {
        CallState.TransitionTo(s => s with {MuteState = MuteState.Muted});
    }

    private void OnUnmuted()
    {
        CallState.TransitionTo(s => s with {MuteState = MuteState.Unmuted});
    }

    public override void Mute()
    {
        CallControlChannel.Mute();
        OnMuted();
    }

    public override void Unmute()
    {
        CallControlChannel.Unmute();
        OnUnmuted();
    }

    public override void Hold()
    {
        CallControlChannel.Hold(CallId);
        OnHold();
    }

    private void OnHold()
    {
        Context.SetStateToOnHold();
        CallState.TransitionTo(s => s with {HoldState = HoldState.OnHold});
    }

    public override void Resume()
    {
        throw CallControlError.CannotResumeWhenActive;
    }
}

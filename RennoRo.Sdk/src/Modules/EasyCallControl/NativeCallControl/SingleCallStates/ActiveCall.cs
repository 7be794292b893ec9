/*
 * Handles the in-progress state of the single-call control. It mirrors device mute events into the
 * shared call state and ends the call when the device asks to end this call id. Ending a call
 * tells the channel and then runs the base OnCallEnded; the subscriptions are released on dispose.
 */
using System;
using System.Reactive.Linq;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.SingleCallStates;

internal class ActiveCall : PhoneCall
{
    private readonly IDisposable[] subscriptions;

    public ActiveCall(
        IEasyCallControlChannel callControlChannel, 
        PhoneCallContext context,
        ICallState callState,
        string callId) : base(callControlChannel, context, callState, callId)
    {
        // The end-call request is filtered on this call's id, so requests for other ids are
        // ignored; mute events are not filtered.
        subscriptions = new[]
           {
               CallControlChannel.Muted.Subscribe(OnMuteStateChanged),
               callControlChannel.EndCallRequested.Where(r => r.CallId == callId).Subscribe(OnEndCallRequested)
           };
    }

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

    public override void StartCall() => throw CallControlError.SingleActiveCall;

    /// <summary>
    /// The channel is told first, then OnCallEnded updates the shared state.
    /// </summary>
    public override void EndCall()
    {
        CallControlChannel.EndCall(CallId);
        OnCallEnded();
    }

    /// <summary>
    /// A new incoming call may be signaled while this call is active.
    /// </summary>
    public override System.Threading.Tasks.Task<bool> SignalIncomingCall(int ringTimeout) =>
        TransitionToIncomingCall(ringTimeout);

    private void OnMuteStateChanged(MuteEvent muteEvent)
    {
        if (muteEvent.IsMuted)
        {
            OnMuted();
        }
        else
        {
            OnUnmuted();
        }
    }

    void OnEndCallRequested(EndCallRequestedEvent endCallEvent) => EndCall();

    void OnMuted()
    {
        CallState.TransitionTo(s => s with
        {
            MuteState = Types.MuteState.Muted
        });
    }

    void OnUnmuted()
    {
        CallState.TransitionTo(s => s with
        {
            MuteState = Types.MuteState.Unmuted
        });
    }

    /// <summary>
    /// The summary is set to muted right away rather than waiting for a Muted event from the
    /// device.
    /// </summary>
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
}

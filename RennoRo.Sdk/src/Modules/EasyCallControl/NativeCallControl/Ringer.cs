/*
 * Runs one incoming-call signal. It rings the device, marks the shared state as awaiting a
 * response, and waits on a completion source. That source is completed by an app-side accept or
 * reject or by the device's accept or reject events. The outcome is then written to the state as
 * Accepted or NoIncoming and returned. One instance handles one signal at a time.
 */
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

internal sealed class Ringer(
    ILogger logger,
    IEasyCallControlChannel callControlChannel,
    ICallState callState,
    string callId,
    IMultiPhoneCall? activeCall = null)
{
    /// <summary>
    /// Non-null only while SignalIncomingCall is waiting; it is the response the device and app
    /// paths race to set.
    /// </summary>
    private TaskCompletionSource<IncomingCallResponse> incomingCallAccepted;

    public async Task<IncomingCallResponse> SignalIncomingCall(int ringTimeout = 25000)
    {
        if (incomingCallAccepted is not null)
        {
            // Thrown when this same instance is already waiting for a response.
            throw new SdkUsageException("An incoming call is already being signaled.");
        }

        incomingCallAccepted = new TaskCompletionSource<IncomingCallResponse>();
        // With an active call, Zip pairs the device accept with that call's next state change, so
        // a headset accept takes effect only after the active call changes state. Without one,
        // Observable.Return supplies the partner at once and the first accept passes.
        var onAcceptedStateSelected = activeCall?.OnStateChange ?? Observable.Return(Unit.Default);
        // Because these are `using` declarations, both subscriptions end when the method returns,
        // so device events after the response are ignored.
        using var accepted = callControlChannel.CallAccepted.Zip(onAcceptedStateSelected, (acceptedEvent, stateChange) => acceptedEvent)
            .Take(1)
            .Subscribe(_ => AcceptFromHeadset());

        using var rejected = callControlChannel.CallRejected.Take(1).Subscribe(_ => RejectIncomingCall());

        // Both subscriptions exist before the device is rung, so an immediate device response is
        // not missed.
        callControlChannel.SignalIncomingCall(callId, ringTimeout);
        callState.TransitionTo(s => s with { IncomingCall = IncomingCallState.AwaitingResponse });
        var response = await incomingCallAccepted.Task.ConfigureAwait(false);
        // Cleared before the outcome is published, so the same instance can signal again.
        incomingCallAccepted = null;
        callState.TransitionTo(s => s with
        {
            IncomingCall = response.Accepted
                ? IncomingCallState.Accepted
                : IncomingCallState.NoIncoming
        });
        return response;
    }

    public void AcceptIncomingCall()
    {
        // An app-side accept tells the device, then sets the pending response, so the device has
        // accepted before the call starts.
        callControlChannel.AcceptIncomingCall(callId);
        SetIncomingCallResponse(IncomingCallResponse.Accept);
    }


    /// <summary>
    /// Unlike the app-side path, the response is set first and the accept is then sent back to the
    /// device.
    /// </summary>
    private void AcceptFromHeadset()
    {
        logger?.Info("Accepting from headset");
        SetIncomingCallResponse(IncomingCallResponse.Accept);
        callControlChannel.AcceptIncomingCall(callId);
    }

    public void RejectIncomingCall()
    {
        SetIncomingCallResponse(IncomingCallResponse.Reject);
        callControlChannel.RejectIncomingCall(callId);
    }

    /// <summary>
    /// Throws when nothing is being signaled; TrySetResult ignores a second response that arrives
    /// while the first is still pending.
    /// </summary>
    void SetIncomingCallResponse(IncomingCallResponse response)
    {
        if (incomingCallAccepted is null)
        {
            throw new InvalidOperationException("No incoming call is being signaled.");
        }

        incomingCallAccepted!.TrySetResult(response);
    }
}

/*
 * Represents a held call when several calls can exist. It reacts to device resume and end requests
 * for its own call id. It moves its context back to an active call when resumed or swapped in.
 */
using System;
using System.Reactive.Linq;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal class HeldCall : PhoneCall
{
    private readonly IDisposable[] subscriptions;

    public HeldCall(ILogger logger, IEasyCallControlChannel callControlChannel, PhoneCallContext context, ICallState callState,
        string callId) : base(logger, callControlChannel, context, callState, callId)
    {
        subscriptions =
        [
            callControlChannel.ResumeRequested.Where(r => r.CallId == callId).Subscribe(_ => Resume()),
            callControlChannel.EndCallRequested.Where(r => r.CallId == callId).Subscribe(OnEndCallRequested)
        ];
    }

    public override MultiCallControlState State => MultiCallControlState.OnHold;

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
    /// This call is already held, so a new call is started without another hold command.
    /// </summary>
    public override void StartCall()
    {
        StartNewCall();
    }

    public override void EndCall()
    {
        // Unlike ActiveCall.EndCall, this path leaves the hold state unchanged.
        CallControlChannel.EndCall(CallId);
        OnCallEnded();
    }

    public override void Hold()
    {
        throw new SdkUsageException("Cannot hold a call that is already on hold.");
    }

    public override void Resume()
    {
        CallControlChannel.Resume(CallId);
        // HoldState is set before SetStateToActiveCall, which disposes this instance and its
        // subscriptions.
        CallState.TransitionTo(s => s with { HoldState = HoldState.NotOnHold });
        Context.SetStateToActiveCall();
    }

    private void OnEndCallRequested(EndCallRequestedEvent endCallEvent)
    {
        EndCall();
    }

    public override void Mute()
    {
        throw CallControlError.CannotMuteWhileOnHold;
    }

    public override void Unmute()
    {
        throw CallControlError.CannotMuteWhileOnHold;
    }

    /// <summary>
    /// Reached when the active call swaps. HoldState is not reset here because the swapping call
    /// flips SwapToggle instead.
    /// </summary>
    public override void SwapIn()
    {
        CallControlChannel.Resume(CallId);
        Context.SetStateToActiveCall();
    }
}

/*
 * Handles the ringing state of the single-call control. StartRinger creates a Ringer, waits for
 * its response, and then moves the context to ActiveCall or Idle; accept and reject are passed to
 * that ringer, and every other operation throws.
 */
using System.Threading.Tasks;
using RennoRo.Sdk.Core;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.SingleCallStates;

class IncomingCall : PhoneCall
{
    private Ringer ringer;

    public IncomingCall(
        IEasyCallControlChannel callControlChannel, 
        PhoneCallContext context,
        ICallState callState,
        string callId) : base(callControlChannel, context, callState, callId)
    {
    }

    public async Task<bool> StartRinger(int ringTimeout)
    {
        // Without a logger the headset-accept log is skipped, and with no active call passed a
        // headset accept is acted on at once.
        ringer = new Ringer(null, CallControlChannel, CallState, CallId);
        var response = await ringer.SignalIncomingCall(ringTimeout);
        if (response.Accepted)
        {
            // The context is switched to the active state before OnCallStarted runs.
            Context.SetStateToActiveCall();
            OnCallStarted();
        }
        else
        {
            Context.SetStateToIdle();
        }

        return response.Accepted;
    }

    public override Task<bool> SignalIncomingCall(int ringTimeout)
    {
        throw new SdkUsageException("An incoming call is already being signaled.");
    }

    public override void AcceptIncomingCall()
    {
        // Before StartRinger has run the ringer is null, so accept and reject do nothing.
        ringer?.AcceptIncomingCall();
    }

    public override void RejectIncomingCall()
    {
        ringer?.RejectIncomingCall();
    }

    public override void StartCall() => throw CallControlError.CannotStartCallWhenRinging;

    public override void EndCall() => throw CallControlError.CannotEndCallWhenRinging;

    public override void Mute()  => throw CallControlError.CannotMuteOutsideCall;

    public override void Unmute()  => throw CallControlError.CannotMuteOutsideCall;
}

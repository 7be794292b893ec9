/*
 * Handles the idle state of the single-call control: starting a call or ringing are allowed, and
 * ending or muting throw.
 */
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.SingleCallStates;

internal class Idle : PhoneCall
{
    public Idle(
        IEasyCallControlChannel callControlChannel, 
        PhoneCallContext context,
        ICallState callState,
        string callId) : base(callControlChannel, context, callState, callId)
    {
    }

    /// <summary>
    /// After StartNewCall, the mute state is reset to unmuted.
    /// </summary>
    public override void StartCall()
    {
        StartNewCall();
        CallState.TransitionTo(s => s with
        {
            MuteState = Types.MuteState.Unmuted
        });
    }

    public override void EndCall() => throw CallControlError.CannotEndCallWhenIdle;
    public override Task<bool> SignalIncomingCall(int ringTimeout) => TransitionToIncomingCall(ringTimeout);

    public override void Mute() => throw CallControlError.CannotMuteOutsideCall;

    public override void Unmute() => throw CallControlError.CannotMuteOutsideCall;
}

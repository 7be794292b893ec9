/*
 * Owns the current state of the single call and forwards each ISinglePhoneCall operation to it.
 * Each transition builds a fresh state object with the same call id and disposes the old one, so
 * the GUID made in the public constructor lasts for the context's whole life. The observable
 * members read ICallState directly, so they do not depend on which state is current.
 */
using System;
using System.Threading.Tasks;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.SingleCallStates;

internal sealed class PhoneCallContext : IPhoneCallContext
{
    private readonly IEasyCallControlChannel callControlChannel;
    private readonly ICallState callState;
    private ISinglePhoneCall phoneCallState;

    /// <summary>
    /// Generates the call id once; every later state reuses it through CallId.
    /// </summary>
    public PhoneCallContext(IEasyCallControlChannel callControlChannel, ICallState callState) :
        this(callControlChannel, callState, Guid.NewGuid().ToString())
    {
    }

    private PhoneCallContext(IEasyCallControlChannel callControlChannel, ICallState callState, string callId)
    {
        // The initial Idle receives this context before the other fields are set, and it takes the
        // call id straight from the parameter.
        phoneCallState = new Idle(callControlChannel, this, callState, callId);

        this.callControlChannel = callControlChannel;
        this.callState = callState;
    }

    public void Dispose()
    {
        phoneCallState.Dispose();
    }

    /// <summary>
    /// Disposes the outgoing state before replacing it. A state that calls SetState keeps running
    /// on a disposed object for the rest of that method.
    /// </summary>
    public void SetState(ISinglePhoneCall newState)
    {
        phoneCallState.Dispose();
        phoneCallState = newState;
    }

    public ActiveCall SetStateToActiveCall()
    {
        var activeCall = CreateActiveCall();
        SetState(activeCall);

        return activeCall;
    }

    public IncomingCall SetStateToIncomingCall()
    {
        var incomingCall = CreateIncomingCall();
        SetState(incomingCall);

        return incomingCall;
    }

    public Idle SetStateToIdle()
    {
        var idleCall = CreateIdle();
        SetState(idleCall);

        return idleCall;
    }
    
    private ActiveCall CreateActiveCall()
    {
        // CallId is read from the current state, which carries the same id as every earlier state.
        return new ActiveCall(callControlChannel, this, callState, CallId);
    }

    private IncomingCall CreateIncomingCall()
    {
        return new IncomingCall(callControlChannel, this, callState, CallId);
    }

    private Idle CreateIdle()
    {
        return new Idle(callControlChannel, this, callState, CallId);
    }


    #region ISinglePhoneCall members

    public string CallId => phoneCallState.CallId;

    public IObservable<InternalState> InternalState => callState.InternalState;

    public InternalState CurrentState => callState.CurrentState;

    public IObservable<int> OngoingCalls => callState.OngoingCalls;

    public IObservable<bool> RingState => callState.RingState;

    public IObservable<MuteState> MuteState => callState.MuteState;

    public IObservable<HoldState> HoldState => callState.HoldState;

    public void StartCall()
    {
        phoneCallState.StartCall();
    }

    public void EndCall()
    {
        phoneCallState.EndCall();
    }

    public Task<bool> SignalIncomingCall(int ringTimeout)
    {
        return phoneCallState.SignalIncomingCall(ringTimeout);
    }

    public void AcceptIncomingCall()
    {
        phoneCallState.AcceptIncomingCall();
    }

    public void RejectIncomingCall()
    {
        phoneCallState.RejectIncomingCall();
    }

    public void Mute()
    {
        phoneCallState.Mute();
    }

    public void Unmute()
    {
        phoneCallState.Unmute();
    }

    #endregion
}

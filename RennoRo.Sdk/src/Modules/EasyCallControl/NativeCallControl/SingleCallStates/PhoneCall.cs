/*
 * Base for the states of a single-call context. It forwards the observable call state to
 * ICallState and rejects incoming-call actions by default. It supplies the shared steps for
 * starting, ending and ringing a call, each of which replaces the context's state object.
 */
using RennoRo.Sdk.Core;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.SingleCallStates;

internal abstract class PhoneCall : ISinglePhoneCall
{
    protected PhoneCall(IEasyCallControlChannel callControlChannel, PhoneCallContext phoneCallContext, ICallState callState,
        string callId)
    {
        CallControlChannel = callControlChannel;
        Context = phoneCallContext;
        CallState = callState;
        CallId = callId;
    }

    public string CallId { get; }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    protected IEasyCallControlChannel CallControlChannel { get; init; }

    protected PhoneCallContext Context { get; init; }

    public ICallState CallState { get; init; }

    protected int CurrentCalls => CallState.CurrentState.OngoingCalls;

    public IObservable<InternalState> InternalState => CallState.InternalState;
    public InternalState CurrentState => CallState.CurrentState;
    public IObservable<int> OngoingCalls => CallState.OngoingCalls;
    public IObservable<bool> RingState => CallState.RingState;
    public IObservable<MuteState> MuteState => CallState.MuteState;
    public IObservable<HoldState> HoldState => CallState.HoldState;


    /// <summary>
    /// The context moves to IncomingCall first, disposing this state. The returned task is the new
    /// state's ringer.
    /// </summary>
    protected Task<bool> TransitionToIncomingCall(int ringTimeout)
    {
        var newCall = Context.SetStateToIncomingCall();
        return newCall.StartRinger(ringTimeout);
    }

    /// <summary>
    /// Throws unless a state that handles incoming calls overrides it.
    /// </summary>
    public virtual void AcceptIncomingCall()
    {
        throw CallControlError.CannotAcceptWithNoIncomingCall;
    }

    public virtual void RejectIncomingCall()
    {
        throw CallControlError.CannotRejectWithNoIncomingCall;
    }

    public abstract void StartCall();

    public abstract void EndCall();

    public abstract Task<bool> SignalIncomingCall(int ringTimeout);

    public abstract void Mute();

    public abstract void Unmute();

    /// <summary>
    /// Sends Unmute before recording Unmuted, and raises the count by one, for example from 0 to 1.
    /// </summary>
    protected void OnCallStarted()
    {
        CallControlChannel.Unmute();
        CallState.TransitionTo(s => s with
        {
            OngoingCalls = s.OngoingCalls + 1,
            HoldState = Types.HoldState.NotOnHold,
            MuteState = Types.MuteState.Unmuted
        });
    }

    /// <summary>
    /// Sets the count to 0 whatever its previous value, then replaces the state with Idle, which
    /// disposes this object.
    /// </summary>
    protected void OnCallEnded()
    {
        CallState.TransitionTo(s => s with
        {
            OngoingCalls = 0,
            MuteState = Types.MuteState.NoOngoingCalls,
            HoldState = Types.HoldState.NoOngoingCalls
        });

        Context.SetStateToIdle();
    }

    /// <summary>
    /// The context becomes active before StartCall reaches the device. The returned id is the
    /// context's unchanged call id.
    /// </summary>
    protected string StartNewCall()
    {
        var activeCall = Context.SetStateToActiveCall();

        CallControlChannel.StartCall(activeCall.CallId);
        OnCallStarted();

        return activeCall.CallId;
    }

    protected static string CreateNewCallId()
    {
        return Guid.NewGuid().ToString();
    }
}

/*
 * Holds one call's current state object in a multi-call setup and forwards each IMultiPhoneCall
 * operation to it. States replace one another through SetState and share this context's call id,
 * so CallId stays the same across transitions. New contexts, removal and swap lookups go through
 * the shared PhoneCallRegistry.
 */
using System;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal sealed class PhoneCallContext : IPhoneCallContext, IMultiPhoneCall
{
    private readonly ILogger logger;
    private readonly IEasyCallControlChannel callControlChannel;
    private readonly ICallState callState;
    private readonly PhoneCallRegistry registry;
    /// <summary>
    /// Replaced on each transition. The Idle created in the constructor receives this context
    /// before the other fields are assigned.
    /// </summary>
    private IMultiPhoneCall phoneCallState;

    public PhoneCallContext(ILogger logger, IEasyCallControlChannel callControlChannel, ICallState callState,
        string callId, PhoneCallRegistry registry)
    {
        phoneCallState = new Idle(logger, callControlChannel, this, callState, callId);

        this.logger = logger;
        this.callControlChannel = callControlChannel;
        this.callState = callState;
        this.registry = registry;
    }

    public void Dispose()
    {
        phoneCallState.Dispose();
    }

    public MultiCallControlState State => phoneCallState.State;

    /// <summary>
    /// The old state is disposed first, so its OnStateChange fires while phoneCallState still
    /// refers to it.
    /// </summary>
    public void SetState(IMultiPhoneCall newState)
    {
        phoneCallState.Dispose();
        phoneCallState = newState;
    }

    public IPhoneCallContext CreateNewCall()
    {
        return registry.CreateNewIdleCall();
    }

    public HeldCall SetStateToOnHold()
    {
        var onHold = CreateHeldCall();
        SetState(onHold);

        return onHold;
    }

    public ActiveCall SetStateToActiveCall()
    {
        var active = CreateActiveCall();
        SetState(active);

        return active;
    }

    public void TerminateCall()
    {
        TerminateCall(CallId);
    }

    public void TerminateCall(string callId)
    {
        registry.Remove(callId);
    }

    private ActiveCall CreateActiveCall()
    {
        return new ActiveCall(logger, callControlChannel, this, callState, CallId);
    }

    private HeldCall CreateHeldCall()
    {
        return new HeldCall(logger, callControlChannel, this, callState, CallId);
    }


    #region IMultiPhoneCall members

    public string CallId => phoneCallState.CallId;
    public bool HasIncomingCall => registry.HasIncomingCall;

    /// <summary>
    /// Returns the current state's stream, which fires once when that state is replaced, so a
    /// subscriber follows only that one state.
    /// </summary>
    public IObservable<System.Reactive.Unit> OnStateChange => phoneCallState.OnStateChange;

    public void EndCall()
    {
        phoneCallState.EndCall();
    }

    public void Hold()
    {
        phoneCallState.Hold();
    }

    public void Mute()
    {
        phoneCallState.Mute();
    }

    public void Resume()
    {
        phoneCallState.Resume();
    }

    public void StartCall()
    {
        phoneCallState.StartCall();
    }

    public void Unmute()
    {
        phoneCallState.Unmute();
    }

    public void SwapIn()
    {
        phoneCallState.SwapIn();
    }

    #endregion

    /// <summary>
    /// Looks up another call by id and swaps it in. A HeldCall is resumed this way; for other
    /// states the base SwapIn does nothing.
    /// </summary>
    internal void SwapIn(string? resumeCallId)
    {
        var otherCall = registry.Find(resumeCallId);

        otherCall.SwapIn();
    }
}

/*
 * Base for the per-call states of a multi-call context, holding the shared channel, context and
 * call state. It starts a new call in its own context and ends a call by decrementing or clearing
 * the call count. OnStateChange fires when this state object is disposed.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.EasyCallControl.Helpers;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal abstract class PhoneCall : IMultiPhoneCall
{
    /// <summary>
    /// Receives one OnNext in Dispose, telling subscribers that this state object has been replaced
    /// or torn down.
    /// </summary>
    private readonly Subject<Unit> changeStateSubject = new();

    protected PhoneCall(ILogger logger, IEasyCallControlChannel callControlChannel, PhoneCallContext phoneCallContext,
        ICallState callState, string callId)
    {
        CallId = callId;
        Logger = logger;
        CallControlChannel = callControlChannel;
        Context = phoneCallContext;
        CallState = callState;
    }

    public string CallId { get; }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!disposing) return;

        changeStateSubject.OnNext(Unit.Default);
        changeStateSubject.Dispose();
    }

    public abstract MultiCallControlState State { get; }

    protected ILogger Logger { get; init; }

    public IObservable<Unit> OnStateChange => changeStateSubject.AsObservable();

    protected IEasyCallControlChannel CallControlChannel { get; init; }

    protected PhoneCallContext Context { get; init; }

    public ICallState CallState { get; init; }

    public abstract void StartCall();

    public abstract void EndCall();

    /// <summary>
    /// Resets the shared state to no calls without sending device commands or removing contexts.
    /// </summary>
    public void EndAll()
    {
        OnEndedLastCall();
    }

    public virtual void SwapIn()
    {
    }

    /// <summary>
    /// With one call left the state is fully reset; otherwise the count drops by one, so 3 ongoing
    /// calls become 2. In both cases the context is then removed from the registry.
    /// </summary>
    protected void OnCallEnded()
    {
        if (CallState.CurrentState.OngoingCalls == 1)
        {
            OnEndedLastCall();
        }
        else
        {
            CallState.TransitionTo(s => s with
            {
                OngoingCalls = s.OngoingCalls - 1
            });
        }

        Context.TerminateCall();
    }

    protected void OnEndedLastCall()
    {
        CallState.TransitionTo(s => s with
        {
            OngoingCalls = 0,
            MuteState = MuteState.NoOngoingCalls,
            HoldState = HoldState.NoOngoingCalls
        });
    }

    public abstract void Mute();

    public abstract void Unmute();

    public abstract void Hold();

    public abstract void Resume();

    /// <summary>
    /// The new context comes from the registry and becomes active before the device is told. Its
    /// ActiveCall is therefore subscribed before the StartCall command is sent.
    /// </summary>
    protected string StartNewCall()
    {
        var newCallContext = Context.CreateNewCall();

        var activeCall = newCallContext.SetStateToActiveCall();

        CallControlChannel.StartCall(activeCall.CallId);
        // Unmutes on every new call, as the single-call path does.
        CallControlChannel.Unmute();

        CallState.TransitionTo(s => s with
        {
            OngoingCalls = s.OngoingCalls + 1,
            HoldState = HoldState.NotOnHold,
            MuteState = MuteState.Unmuted
        });

        return activeCall.CallId;
    }
}

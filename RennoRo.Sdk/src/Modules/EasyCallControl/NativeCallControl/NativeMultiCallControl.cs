/*
 * Coordinates up to two calls on one device channel. A shared CallState summary feeds the public
 * observables, and a PhoneCallRegistry holds the calls and picks the call in focus, which every
 * per-call command goes to. An outgoing call is added to the registry, announced to the channel,
 * then counted and marked active by OnCallStarted. An incoming call is handled by a single Ringer,
 * which lives in a field only while it waits for a response; if accepted, a registry call is
 * created with the ringer's id and started the same way. Start, end and signal are refused while
 * that ringer exists, and the first disconnect tears everything down once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Core.Extensions;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

internal sealed class NativeMultiCallControl : IMultiCallControl
{
    /// <summary>
    /// Compared with the registry count, which includes idle and held entries, not only active
    /// ones.
    /// </summary>
    const int MaxCallsInProgress = 2;
    private readonly CallState callStateSummary;
    private readonly ILogger logger;
    private readonly IConnection callControlConnection;
    private readonly IEasyCallControlChannel callControlChannel;
    private readonly PhoneCallRegistry registry;

    private Ringer ringer;

    /// <summary>
    /// Evaluated again on each access, so two reads in one method can return different calls if
    /// states change between them; it is null when the registry is empty.
    /// </summary>
    IMultiPhoneCall CurrentCall => registry.GetCallInFocus();

    public NativeMultiCallControl(
        ILogger logger,
        IConnection callControlConnection,
        IEasyCallControlChannel callControlChannel)
    {
        callStateSummary = new CallState();
        registry = new PhoneCallRegistry(logger, callControlChannel, callStateSummary);
        this.logger = logger;
        this.callControlConnection = callControlConnection;
        this.callControlChannel = callControlChannel;
        // Take(1) limits the automatic teardown to the first disconnect event.
        OnDisconnect.Take(1).Subscribe(async _ => await Teardown(false));
    }

    public IObservable<int> OngoingCalls => callStateSummary.OngoingCalls;
    public IObservable<HoldState> HoldState => callStateSummary.HoldState;
    public IObservable<Unit> SwapRequest => callStateSummary.SwapEvents;
    public IConnection Connection => callControlConnection;
    public IObservable<Unit> OnDisconnect => callControlConnection.OnDisconnect;
    public IObservable<bool> RingState => callStateSummary.RingState;
    public IObservable<MuteState> MuteState => callStateSummary.MuteState;

    public async Task StartCall()
    {
        if (ringer is not null)
        {
            throw CallControlError.CannotStartCallWhenRinging;
        }

        if (registry.CallsInProgress == MaxCallsInProgress)
        {
            throw CallControlError.MaxCallsExceeded(MaxCallsInProgress);
        }

        // A new call is created only when the registry is empty; otherwise the focused call's own
        // state decides what starting means.
        if (CurrentCall is not null)
        {
            CurrentCall.StartCall();
            return;
        }

        // The call is registered first so its id exists before the channel is told to start it and
        // before OnCallStarted marks it active.
        var newCall = registry.CreateNewIdleCall();
        callControlChannel.StartCall(newCall.CallId);
        OnCallStarted(newCall);
    }

    public Task EndCall()
    {
        if (ringer is not null)
        {
            throw CallControlError.CannotEndCallWhenRinging;
        }

        return WithCurrentCall(c => c.EndCall(), () => CallControlError.CannotEndCallWhenIdle);
    }

    public async Task EndAll()
    {
        if (ringer is not null)
        {
            throw CallControlError.CannotEndCallWhenRinging;
        }

        await EndAllCalls();
    }


    /// <summary>
    /// Checks run synchronously before the async part, so misuse throws from this call itself
    /// rather than from the returned task.
    /// </summary>
    public Task<bool> SignalIncomingCall(int ringTimeout = 25_000)
    {
        if (ringer is not null)
        {
            throw CallControlError.IncomingCallAlreadySignaled;
        }

        if (registry.CallsInProgress == MaxCallsInProgress)
        {
            throw CallControlError.MaxCallsExceeded(MaxCallsInProgress);
        }

        return SignalIncomingCallAsync(ringTimeout);
    }

    private async Task<bool> SignalIncomingCallAsync(int ringTimeout)
    {
        // The id is generated once here, so the call created after acceptance carries the same id
        // the device was rung with.
        var callId = PhoneCallRegistry.GenerateCallId();
        // Passing the active call makes the ringer wait for that call's next state change before
        // acting on a headset accept.
        var activeCall = registry.GetActiveCall();
        ringer = new Ringer(logger, callControlChannel, callStateSummary, callId, activeCall);
        var response = await ringer.SignalIncomingCall(ringTimeout).ConfigureAwait(false);
        if (response.Accepted)
        {
            var newCall = registry.CreateNewIdleCall(callId);
            OnCallStarted(newCall);
        }

        // Cleared after either outcome, so a new incoming call can be signaled and start or end
        // calls are allowed again.
        ringer = null;
        return response.Accepted;
    }


    public async Task AcceptIncomingCall(AcceptIncomingCallBehavior behavior = AcceptIncomingCallBehavior.EndCurrent)
    {
        if (ringer is null)
        {
            throw CallControlError.CannotAcceptWithNoIncomingCall;
        }

        // With an active call in focus, EndCurrent ends it and any other behavior puts it on hold,
        // before the ringer completes the accept.
        if (CurrentCall?.State == MultiCallControlState.ActiveCall)
        {
            if (behavior == AcceptIncomingCallBehavior.EndCurrent)
            {
                CurrentCall.EndCall();
            }
            else

            {
                CurrentCall.Hold();
            }
        }


        // Completes the ringer's pending response; SignalIncomingCallAsync then resumes and
        // creates and starts the new call.
        ringer.AcceptIncomingCall();
    }

    public async Task RejectIncomingCall()
    {
        if (ringer is null)
        {
            throw CallControlError.CannotRejectWithNoIncomingCall;
        }

        ringer.RejectIncomingCall();
    }

    public async Task Teardown(bool tryReleaseCallLock = true)
    {
        if (!callStateSummary.IsIdle)
        {
            await EndAllCalls();
        }

        Dispose();
    }


    private async Task EndAllCalls()
    {
        // The count is read once, and each pass ends whatever call is in focus at that moment;
        // with two ongoing calls, EndCall runs twice. EndCall throws if a ringer exists or no call
        // is left.
        var ongoingCalls = callStateSummary.CurrentState.OngoingCalls;
        for (var i = 0; i < ongoingCalls; i++)
        {
            await EndCall();
        }
    }


    public Task Mute() =>
        WithCurrentCall(c => c.Mute(), () => CallControlError.CannotMuteOutsideCall);

    public Task Unmute() =>
        WithCurrentCall(c => c.Unmute(), () => CallControlError.CannotMuteOutsideCall);

    public Task Hold() =>
        WithCurrentCall(c => c.Hold(), () => CallControlError.CannotHoldWhenIdle);

    public Task Resume() =>
        WithCurrentCall(c => c.Resume(), () => CallControlError.CannotResumeWhenIdle);

    bool isDisposed;

    /// <summary>
    /// The flag makes repeat calls do nothing, for example a disconnect teardown after an explicit
    /// dispose.
    /// </summary>
    public void Dispose()
    {
        if (!isDisposed)
        {
            isDisposed = true;
            callStateSummary.Dispose();
            registry.Dispose();
        }
    }


    /// <summary>
    /// Unmutes the device, adds one to the ongoing count and resets hold and mute in the summary,
    /// and only then switches the context to its active state.
    /// </summary>
    private void OnCallStarted(PhoneCallContext newCall)
    {
        callControlChannel.Unmute();
        callStateSummary.TransitionTo(s => s with
        {
            OngoingCalls = s.OngoingCalls + 1,
            HoldState = Types.HoldState.NotOnHold,
            MuteState = Types.MuteState.Unmuted
        });
        newCall.SetStateToActiveCall();
    }


    /// <summary>
    /// Throws the error built by the factory when nothing is in focus; otherwise runs the action
    /// synchronously and returns a completed task.
    /// </summary>
    private Task WithCurrentCall(Action<IMultiPhoneCall> action, Func<SdkUsageException> errorIfNoCall)
    {
        if (CurrentCall is null)
        {
            throw errorIfNoCall();
        }

        action(CurrentCall);
        return Task.CompletedTask;
    }
}

/*
 * Handles accepting, rejecting and signalling incoming calls, with each command pushed onto the
 * shared CommandQueue. Signalling takes the call lock, marks the state AwaitingResponse and starts
 * the ringer. It then watches call state for Accepted or Rejected, and the public queue method
 * turns that into a Task of bool. Accept and reject both require AwaitingResponse and stop the
 * ringer. Accept may start or end calls through the hook handler, while reject releases the call
 * lock.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using RennoRo.Sdk.Core;
using RennoRo.Sdk.Modules.CallControl;
using RennoRo.Sdk.Modules.EasyCallControl.Types;
using static System.Reactive.Linq.Observable;

namespace RennoRo.Sdk.Modules.EasyCallControl.Commands;

/// <summary>
///     Handler responsible for handling incoming calls
/// </summary>
internal class IncomingCallHandler
{
    private readonly Modules.CallControl.ICallControl callControl;
    private readonly CallLockHandler callLockHandler;
    private readonly HookHandler hookHandler;
    private readonly ICallState callState;
    private readonly CommandQueue commandQueue;

    public IncomingCallHandler(Modules.CallControl.ICallControl callControl,
        CallLockHandler callLockHandler, ICallState callState, HookHandler hookHandler,
        CommandQueue commandQueue)
    {
        this.callControl = callControl;
        this.callLockHandler = callLockHandler;
        this.callState = callState;
        this.hookHandler = hookHandler;
        this.commandQueue = commandQueue;
    }

    public Task QueueAcceptIncomingCall(AcceptIncomingCallBehavior behavior, SignalSource source)
    {
        return commandQueue.PushToQueue(() => AcceptIncomingCall(behavior, source));
    }

    public Task QueueRejectIncomingCall()
    {
        return commandQueue.PushToQueue(RejectIncomingCall);
    }

    public Task<bool> QueueSignalIncomingCall(int ringTimeout)
    {
        // A separate completion source is needed because the queued work finishes once the
        // observable is set up, while the answer arrives later.
        var promise = new TaskCompletionSource<bool>();
        var task = commandQueue.PushToQueue(async () =>
        {
            var observable = await SignalIncomingCall(ringTimeout);
            // An emitted value resolves the promise and resets the state to NoIncoming; an error
            // or completion without a value resolves it false.
            observable.Subscribe(isAccepted =>
            {
                promise.TrySetResult(isAccepted);
                UpdateIncomingCallState(IncomingCallState.NoIncoming);
            }, _ => promise.TrySetResult(false), () => promise.TrySetResult(false));
        });

        // A fault of the queued ring, now or later, is passed on; its answer comes through the
        // observable's callbacks.
        task.ContinueWith(t => promise.TrySetException(t.Exception!.InnerException!), TaskContinuationOptions.OnlyOnFaulted);

        return promise.Task;
    }

    private async Task<IObservable<bool>> SignalIncomingCall(int ringTimeout)
    {
        await callLockHandler.TakeCallLock();
        UpdateIncomingCallState(IncomingCallState.AwaitingResponse);
        callControl.Ring(true);
        // TakeWhile ends the stream without a value if the state drops back to NoIncoming; Where
        // and Take(1) keep only the first Accepted or Rejected.
        var observable = callState.InternalState
            .TakeWhile(state => state.IncomingCall != IncomingCallState.NoIncoming)
            .Where(state =>
                state.IncomingCall == IncomingCallState.Accepted || state.IncomingCall == IncomingCallState.Rejected)
            .Take(1);

        // A timeout of 0 or less rings without a limit; for example, 30000 fails the stream with a
        // TimeoutException after 30 seconds.
        if (ringTimeout > 0) observable = observable.Timeout(TimeSpan.FromMilliseconds(ringTimeout));

        // Any error, including the timeout, rejects the call directly and then emits the current
        // state, which is now Rejected, so the result is false. If the reject itself throws, that
        // error reaches the subscriber and also yields false.
        return observable.Catch((Exception _) => RejectIncomingCall().ToObservable().Select(_ => callState.CurrentState))
            .Select(newState => newState.IncomingCall == IncomingCallState.Accepted);
    }

    private async Task AcceptIncomingCall(AcceptIncomingCallBehavior behavior, SignalSource source)
    {
        // Accept is only valid while a ring is awaiting an answer.
        if (callState.CurrentState.IncomingCall != IncomingCallState.AwaitingResponse)
            throw CallControlError.CannotAcceptWithNoIncomingCall;

        // Moving to ResolvingResponse means a later accept or reject fails the guard above.
        UpdateIncomingCallState(IncomingCallState.ResolvingResponse);
        callControl.Ring(false);

        // With no calls, or the current call on hold, the incoming call just starts. EndCurrent
        // ends the active call first. HoldCurrent starts the new call and leaves the current one
        // in place. Any other behavior with an active call changes no hook state.
        if (callState.CurrentState.HoldState == HoldState.OnHold || callState.CurrentState.OngoingCalls == 0)
        {
            await hookHandler.StartCall(source);
        }
        else if (behavior == AcceptIncomingCallBehavior.EndCurrent)
        {
            await hookHandler.EndCall(source);
            await hookHandler.StartCall(source);
        }
        else if (behavior == AcceptIncomingCallBehavior.HoldCurrent)
        {
            await hookHandler.StartCall(source);
        }

        // Setting Accepted is what the ring observable picks up, resolving the signal as true.
        callState.TransitionTo(s => s with
        {
            IncomingCall = IncomingCallState.Accepted, HoldState = HoldState.NotOnHold
        });
    }

    private async Task RejectIncomingCall()
    {
        if (callState.CurrentState.IncomingCall != IncomingCallState.AwaitingResponse)
            throw CallControlError.CannotRejectWithNoIncomingCall;

        // The ringer stops before the state becomes Rejected, and the lock is released only after
        // that, so ring watchers see Rejected while the lock is still held.
        callControl.Ring(false);
        UpdateIncomingCallState(IncomingCallState.Rejected);
        await callLockHandler.ReleaseCallLock();
    }

    private void UpdateIncomingCallState(IncomingCallState incomingCallState)
    {
        callState.TransitionTo(s => s with
        {
            IncomingCall = incomingCallState
        });
    }
}

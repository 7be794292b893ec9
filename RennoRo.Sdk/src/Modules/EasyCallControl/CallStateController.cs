/*
 * Routes each request of one call control instance to the handler that owns it, after checking
 * that the instance has not been torn down. The handlers share one CallState and one CommandQueue,
 * so queued hold, hook and mute changes run one at a time in push order. HookHandler gets its own
 * AwaitSignals over the device signals so it can absorb the device's hook echoes.
 */
using System.Reactive;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.CallControl;
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Commands;
using RennoRo.Sdk.Modules.EasyCallControl.Helpers;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// Drives the call state of one call control over HID: each request goes through the command
/// queue to its handler.
/// </summary>
internal sealed class CallStateController : ICallStateController
{
    private readonly CallState callState;
    private readonly CommandQueue commandQueue = new();
    private readonly HookHandler hookHandler;
    private readonly MuteHandler muteHandler;
    private readonly IncomingCallHandler incomingCallHandler;
    private readonly SwapHandler swapHandler;
    private readonly TeardownHandler teardownHandler;

    public CallStateController(ICallControl callControl, IObservable<ICallControlSignal> deviceSignals,
        CallState callState, ILogger logger)
    {
        this.callState = callState;
        // Shared by the hook, incoming call and teardown handlers, so all three work on one call
        // lock.
        var callLockHandler = new CallLockHandler(callControl, callState, logger);
        hookHandler = new HookHandler(callControl, callState, callLockHandler,
            new AwaitSignals(deviceSignals, callState, logger));
        muteHandler = new MuteHandler(callControl, callState, commandQueue);
        incomingCallHandler = new IncomingCallHandler(callControl, callLockHandler, callState, hookHandler, commandQueue);
        swapHandler = new SwapHandler(callState, commandQueue);
        teardownHandler = new TeardownHandler(callState, callLockHandler, logger);
    }

    public IObservable<Unit> OnTeardown => teardownHandler.OnTeardown;
    public InternalState CurrentState => callState.CurrentState;

    /// <summary>
    /// Unlike every other request, this skips the active check.
    /// </summary>
    public Task Teardown(bool tryReleaseCallLock) => teardownHandler.Teardown(tryReleaseCallLock);

    public Task SetHold(HoldState holdState, SignalSource source) =>
        Queue(() => hookHandler.SetHold(holdState, source));

    public Task ToggleHold(SignalSource source) => Queue(() => hookHandler.ToggleHold(source));

    /// <summary>
    /// The mute, accept, reject and swap handlers were given the command queue and queue their own
    /// work, so here they are only wrapped in Active.
    /// </summary>
    public Task SetMute(MuteState muteState, SignalSource source) =>
        Active(() => muteHandler.QueueSetMute(muteState, source));

    public Task ToggleMute(SignalSource source) => Active(() => muteHandler.QueueToggleMute(source));

    public Task AcceptIncomingCall(AcceptIncomingCallBehavior behavior, SignalSource source) =>
        Active(() => incomingCallHandler.QueueAcceptIncomingCall(behavior, source));

    public Task RejectIncomingCall() => Active(incomingCallHandler.QueueRejectIncomingCall);

    public Task<bool> SignalIncomingCall(int ringTimeout)
    {
        // Checks directly, because Active takes a plain Task and this request returns Task<bool>.
        teardownHandler.CheckActive();
        return incomingCallHandler.QueueSignalIncomingCall(ringTimeout);
    }

    /// <summary>
    /// StartCall and EndCall are async, so they are pushed as Func&lt;Task&gt;. The queue awaits
    /// them, and the next command waits until the hook echo and lock steps finish.
    /// </summary>
    public Task StartCall(SignalSource source) => Active(() => commandQueue.PushToQueue(() => hookHandler.StartCall(source)));

    public Task EndCall(SignalSource source) => Active(() => commandQueue.PushToQueue(() => hookHandler.EndCall(source)));

    public Task EndAllCalls(SignalSource source) =>
        Active(() => commandQueue.PushToQueue(() => hookHandler.EndAllCalls(source)));

    public Task OffHook() => Queue(hookHandler.OffHook);

    public Task SwapCalls() => Active(swapHandler.QueueSwapCalls);

    public void Dispose()
    {
        // The teardown handler goes first, then the state, whose streams complete when it is
        // disposed.
        teardownHandler.Dispose();
        callState.Dispose();
    }

    /// <summary>
    /// Used for the synchronous hook methods. The active check runs when the request is made, not
    /// when the queued command runs.
    /// </summary>
    private Task Queue(Action command) => Active(() => commandQueue.PushToQueue(command));

    /// <summary>
    /// A torn down instance refuses every request.
    /// </summary>
    private Task Active(Func<Task> request)
    {
        teardownHandler.CheckActive();
        return request();
    }
}

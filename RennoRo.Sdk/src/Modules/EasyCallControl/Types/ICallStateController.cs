/*
 * The controller behind easy call control. Most operations return tasks and take a SignalSource;
 * Teardown, RejectIncomingCall, SignalIncomingCall, OffHook and SwapCalls take none.
 */
using RennoRo.Sdk.Modules.CallControl.Signals;
using RennoRo.Sdk.Modules.EasyCallControl.Types;
using System;
using System.Reactive;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

internal interface ICallStateController : IDisposable
{
    IObservable<Unit> OnTeardown { get; }
    InternalState CurrentState { get; }
    /// <summary>
    /// tryReleaseCallLock has no default here, unlike on the public interfaces, so every caller
    /// must pass it explicitly.
    /// </summary>
    Task Teardown(bool tryReleaseCallLock);
    Task SetHold(HoldState holdState, SignalSource source);
    Task ToggleHold(SignalSource source);
    Task SetMute(MuteState muteState, SignalSource source);
    Task ToggleMute(SignalSource source);
    Task AcceptIncomingCall(AcceptIncomingCallBehavior behavior, SignalSource source);
    Task RejectIncomingCall();
    Task<bool> SignalIncomingCall(int ringTimeout);
    Task StartCall(SignalSource source);
    Task EndCall(SignalSource source);
    Task EndAllCalls(SignalSource source);
    Task OffHook();
    Task SwapCalls();
}

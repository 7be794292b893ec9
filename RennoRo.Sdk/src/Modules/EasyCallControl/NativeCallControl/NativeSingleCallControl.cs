/*
 * Gives a one-call control that forwards every operation to a single PhoneCallContext, which
 * shares a CallState summary with this class and feeds its observables. The first disconnect
 * triggers a teardown that ends a call still in progress and disposes both objects.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Extensions;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.SingleCallStates;
using RennoRo.Sdk.Modules.EasyCallControl.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

internal sealed class NativeSingleCallControl : ISingleCallControl
{
    private readonly IConnection connection;
    private readonly PhoneCallContext phoneCall;
    private readonly CallState callStateSummary = new();
    private bool isDisposed;

    public NativeSingleCallControl(
        IConnection connection,
        IEasyCallControlChannel callControlChannel)
    {
        this.connection = connection;
        this.phoneCall = new PhoneCallContext(callControlChannel, callStateSummary);
        OnDisconnect.Take(1).Subscribe(async _ => await Teardown(false));
    }

    /// <summary>
    /// True whenever the context reports at least one ongoing call.
    /// </summary>
    public IObservable<bool> CallActive =>
        phoneCall.OngoingCalls
            .Select(calls => calls > 0);

    public IConnection Connection => connection;
    public IObservable<Unit> OnDisconnect => connection.OnDisconnect;
    public IObservable<bool> RingState => callStateSummary.RingState;
    public IObservable<MuteState> MuteState => phoneCall.MuteState;


    /// <summary>
    /// Being async, these wrappers turn exceptions thrown by the context into faulted tasks;
    /// SignalIncomingCall is not async, so its task is returned as it is.
    /// </summary>
    public async Task StartCall() => phoneCall.StartCall();
    public async Task EndCall() => phoneCall.EndCall();
    public Task<bool> SignalIncomingCall(int ringTimeout = 25000) => phoneCall.SignalIncomingCall(ringTimeout);
    public async Task AcceptIncomingCall() => phoneCall.AcceptIncomingCall();
    public async Task RejectIncomingCall() => phoneCall.RejectIncomingCall();
    public async Task Mute() => phoneCall.Mute();
    public async Task Unmute() => phoneCall.Unmute();

    /// <summary>
    /// The call is ended only when the summary is not idle, so an idle teardown just disposes.
    /// </summary>
    public async Task Teardown(bool tryReleaseCallLock = true)
    {
        if (!callStateSummary.IsIdle)
        {
            await EndCall();
        }

        Dispose();
    }

    /// <summary>
    /// The flag makes repeat calls do nothing; the context is disposed before the summary it writes
    /// to.
    /// </summary>
    public void Dispose()
    {
        if (!isDisposed)
        {
            isDisposed = true;
            phoneCall.Dispose();
            callStateSummary.Dispose();
        }
    }
}

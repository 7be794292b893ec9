/*
 * The surface shared by single-call and multi-call control: the connection, disconnect, ring and
 * mute streams, plus call commands that return tasks.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

public interface IEasyCallControlBase
{
    IConnection Connection { get; }
    IObservable<Unit> OnDisconnect { get; }
    IObservable<bool> RingState { get; }
    IObservable<MuteState> MuteState { get; }
    Task StartCall();
    Task EndCall();
    /// <summary>
    /// If the caller passes no ring timeout, it is 25000.
    /// </summary>
    Task<bool> SignalIncomingCall(int ringTimeout = 25000);
    Task RejectIncomingCall();
    Task Mute();
    Task Unmute();
    Task Teardown(bool tryReleaseCallLock = true);
}

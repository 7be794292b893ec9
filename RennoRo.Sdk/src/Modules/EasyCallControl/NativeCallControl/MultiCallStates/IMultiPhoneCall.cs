/*
 * One call in the multi-call state machine: State reports its MultiCallControlState, the commands
 * include hold, resume and swap-in, and OnStateChange emits Unit.
 */
using System;
using System.Reactive;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal interface IMultiPhoneCall : IDisposable
{
    MultiCallControlState State { get; }

    string CallId { get; }

    void StartCall();

    void EndCall();

    void Mute();

    void Unmute();

    void Hold();

    void Resume();

    void SwapIn();

    IObservable<Unit> OnStateChange { get; }
}

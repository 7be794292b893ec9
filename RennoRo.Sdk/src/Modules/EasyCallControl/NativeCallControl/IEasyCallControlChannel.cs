/*
 * The channel for native easy call control. Commands go out keyed by a call id, and device
 * requests come back as observable event streams: accept, reject, mute, end, hold, resume and
 * swap. Mute and Unmute carry no call id.
 */
using System;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

internal interface IEasyCallControlChannel : ICommunicationChannel
{
    IObservable<CallAcceptedEvent> CallAccepted { get; }
    IObservable<CallRejectedEvent> CallRejected { get; }
    IObservable<MuteEvent> Muted { get; }
    IObservable<EndCallRequestedEvent> EndCallRequested { get; }
    IObservable<HoldRequestedEvent> HoldRequested { get; }
    IObservable<ResumeRequestedEvent> ResumeRequested { get; }
    IObservable<SwapRequestedEvent> SwapRequested { get; }
    void StartCall(string callId);
    void EndCall(string callId);
    void SignalIncomingCall(string callId, int ringTimeout);
    void AcceptIncomingCall(string callId);
    void RejectIncomingCall(string callId);
    void Mute();
    void Unmute();
    void Hold(string callId);
    void Resume(string callId);
}

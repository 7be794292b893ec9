/*
 * Turns call-control commands into protocol actions written to the transport, each stamped with
 * this channel's transport id, and exposes the transport's device events as typed observables.
 * Hold and resume events from the device are told apart with a 50 ms window. A hold followed
 * within it by a resume for another call becomes one swap request, and a hold with no such resume
 * becomes a hold request. A resume is reported on its own only when more than 50 ms have passed
 * since the latest hold. Every property builds a fresh query on each access, so each subscriber
 * gets its own filtering and its own swap timers.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using RennoRo.Sdk.Comm;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;
using RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl;

internal class EasyCallControlChannel : IEasyCallControlChannel
{
    /// <summary>
    /// Shared by ListenForSwap and ResumeRequested so both sides of the hold/resume split use the
    /// same window; changing it moves both.
    /// </summary>
    private static readonly TimeSpan SwapWindow = TimeSpan.FromMilliseconds(50);
    private readonly ITransport transport;
    private readonly string transportId;

    public EasyCallControlChannel(ITransport transport, string transportId)
    {
        this.transport = transport;
        this.transportId = transportId;
    }

    public string Description
    {
        get { return "Easy Call Control"; }
    }

    public IObservable<CallAcceptedEvent> CallAccepted => transport.DeviceConnectorEvents.OfType<CallAcceptedEvent>();
    public IObservable<CallRejectedEvent> CallRejected => transport.DeviceConnectorEvents.OfType<CallRejectedEvent>();
    public IObservable<MuteEvent> Muted => transport.DeviceConnectorEvents.OfType<MuteEvent>();
    public IObservable<EndCallRequestedEvent> EndCallRequested => transport.DeviceConnectorEvents.OfType<EndCallRequestedEvent>();

    /// <summary>
    /// Emits only when a resume for a different call arrives within SwapWindow of a hold;
    /// ToSwapRequest merges the hold and that resume into one event.
    /// </summary>
    public IObservable<SwapRequestedEvent> SwapRequested => transport.DeviceConnectorEvents.OfType<HoldRequestedEvent>()
                                                                      .SelectMany(ListenForSwap)
                                                                      .Where(swap => swap.ResumeEvent is not null)
                                                                      .Select(swap => swap.ToSwapRequest());

    /// <summary>
    /// A hold is reported only after SwapWindow passes without a qualifying resume, so subscribers
    /// see it about 50 ms late. Example: a hold for call A at 0 ms and a resume for call B at 80
    /// ms; the timeout fires at 50 ms and the hold is emitted here.
    /// </summary>
    public IObservable<HoldRequestedEvent> HoldRequested => transport.DeviceConnectorEvents.OfType<HoldRequestedEvent>()
                                                                     .SelectMany(ListenForSwap)
                                                                     .Where(swap => swap.ResumeEvent is null)
                                                                     .Select(swap => swap.HoldEvent);

    /// <summary>
    /// Pairs each resume with the time of the most recent hold and drops it when the gap is 50 ms
    /// or less, whatever its call id, since ListenForSwap may already have folded it into a swap.
    /// StartWith(MinValue) gives WithLatestFrom a value before any hold arrives; without it every
    /// resume would be dropped until the first hold. A hold at 0 ms and a resume at 80 ms give a
    /// gap of 80 ms, so the resume passes.
    /// </summary>
    public IObservable<ResumeRequestedEvent> ResumeRequested => transport.DeviceConnectorEvents.OfType<ResumeRequestedEvent>()
                                                                         .Timestamp()
                                                                         .WithLatestFrom(transport.DeviceConnectorEvents.OfType<HoldRequestedEvent>()
                                                                                                                .Timestamp()
                                                                                                                .Select(hold => hold.Timestamp)
                                                                                                                .StartWith(DateTimeOffset.MinValue),
                                                                                         (resume, lastHoldTime) => new { resume.Value, resume.Timestamp, lastHoldTime })
                                                                         .Where(x => (x.Timestamp - x.lastHoldTime) > SwapWindow)
                                                                         .Select(x => x.Value);

    public void StartCall(string callId)
    {
        transport.WriteAction(new StartCallAction
                              {
                                  TransportId = transportId,
                                  CallId      = callId
                              });
    }

    /// <summary>
    /// ringTimeout is sent as RingTimeoutMs, so callers pass milliseconds.
    /// </summary>
    public void SignalIncomingCall(string callId, int ringTimeout)
    {
        transport.WriteAction(new SignalIncomingCallAction
                              {
                                  TransportId   = transportId,
                                  CallId        = callId,
                                  RingTimeoutMs = ringTimeout
                              });
    }

    public void EndCall(string callId)
    {
        transport.WriteAction(new EndCallAction
                              {
                                  TransportId = transportId,
                                  CallId      = callId
                              });
    }

    public void AcceptIncomingCall(string callId)
    {
        transport.WriteAction(new AcceptIncomingCallAction
                              {
                                  TransportId = transportId,
                                  CallId      = callId
                              });
    }

    public void RejectIncomingCall(string callId)
    {
        transport.WriteAction(new RejectIncomingCallAction
                              {
                                  TransportId = transportId,
                                  CallId      = callId
                              });
    }

    /// <summary>
    /// Mute and Unmute carry only the transport id, with no call id.
    /// </summary>
    public void Mute()
    {
        transport.WriteAction(new MuteAction
                              {
                                  TransportId = transportId
                              });
    }

    public void Unmute()
    {
        transport.WriteAction(new UnmuteAction
                              {
                                  TransportId = transportId
                              });
    }

    public void Hold(string callId)
    {
        transport.WriteAction(new HoldAction
                              {
                                  TransportId = transportId,
                                  CallId      = callId
                              });
    }

    public void Resume(string callId)
    {
        transport.WriteAction(new ResumeAction
                              {
                                  TransportId = transportId,
                                  CallId      = callId
                              });
    }

    /// <summary>
    /// Certain headsets like Evolve 120, send a resume immediately following a hold which indicates a swap action
    /// This will listen for certain amount of time to see if that happens and emit an event indicating if such an event occurred or not.
    /// This allows us to differentiate independent hold and an immediate resume from a swap action.
    /// </summary>
    private IObservable<HoldRequestContext> ListenForSwap(HoldRequestedEvent hold)
    {
        // Only the first resume for a call other than the held one counts. Timeout raises an error
        // if none arrives within SwapWindow of subscribing. Catch turns that error, or any error
        // from the event stream, into a context with a null resume, which HoldRequested reports as
        // a plain hold.
        return transport.DeviceConnectorEvents.OfType<ResumeRequestedEvent>()
                        .Where(resume => resume.CallId != hold.CallId) //resume cannot be the same immediate call as holded
                        .Take(1)
                        .Timeout(SwapWindow)
                        .Select(resume => new HoldRequestContext(hold, resume))
                        .Catch(Observable.Return(new HoldRequestContext(hold, null)));
    }
}

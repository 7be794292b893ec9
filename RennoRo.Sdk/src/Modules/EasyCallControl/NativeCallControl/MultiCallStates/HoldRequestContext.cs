/*
 * Pairs a device hold request with an optional resume request. ToSwapRequest turns the pair into a
 * SwapRequestedEvent and throws InvalidOperationException when no resume request was captured.
 */
using System;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal class HoldRequestContext
{
    public HoldRequestContext(HoldRequestedEvent holdEvent, ResumeRequestedEvent? resumeEvent)
    {
        HoldEvent = holdEvent;
        ResumeEvent = resumeEvent;
    }

    public HoldRequestedEvent HoldEvent { get; }

    public ResumeRequestedEvent? ResumeEvent { get; }

    public string HoldCallId => HoldEvent.CallId;

    /// <summary>
    /// Null when there is no resume request.
    /// </summary>
    public string? ResumeCallId => ResumeEvent?.CallId;

    public SwapRequestedEvent ToSwapRequest()
    {
        return new SwapRequestedEvent(HoldEvent,
            ResumeEvent ?? throw new InvalidOperationException("Resume event is required to create a swap request."));
    }
}

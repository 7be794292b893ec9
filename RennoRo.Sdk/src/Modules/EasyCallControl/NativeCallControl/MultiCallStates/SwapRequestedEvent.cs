/*
 * Immutable pairing of the hold and resume requests behind a swap. Unlike HoldRequestContext, both
 * are required, so ResumeCallId is non-nullable.
 */
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;

namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl.MultiCallStates;

internal class SwapRequestedEvent
{
    public SwapRequestedEvent(HoldRequestedEvent holdEvent, ResumeRequestedEvent resumeEvent)
    {
        HoldEvent = holdEvent;
        ResumeEvent = resumeEvent;
    }

    public HoldRequestedEvent HoldEvent { get; }

    public ResumeRequestedEvent ResumeEvent { get; }

    public string HoldCallId => HoldEvent.CallId;

    public string ResumeCallId => ResumeEvent.CallId;
}

/*
 * Turns an incoming JSON message into the EventBase subclass named by its "event" field on the SDK
 * side. The lookup runs through SwitchConverter. Any name missing from EventMakers yields
 * EventUnknown with the name and the re-serialized JSON, so an unlisted event does not fail
 * deserialization.
 */
using RennoRo.Sdk.DeviceConnector.Protocol.Events;
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{
    /// <summary>
    /// "mute" also appears in JsonActionConverter but maps to MuteEvent here; the two tables are
    /// separate, so each direction resolves the name independently.
    /// </summary>
    internal class JsonEventConverter : SwitchConverter<EventBase>
    {
        // Events that the Device Connector may send
        private static readonly Dictionary<string, Func<EventBase>> EventMakers = new()
        {
            ["ready"] = () => new EventReady(),
            ["attach"] = () => new EventAttach(),
            ["detach"] = () => new EventDetach(),
            ["hid-input"] = () => new EventHidInput(),
            ["response-call-lock"] = () => new EventResponseCallLock(),
            ["call-lock-released"] = () => new EventCallLockReleased(),
            ["response-gnp-lock"] = () => new EventResponseGnpLock(),
            ["response-hid-feature"] = () => new EventResponseHidFeature(),
            ["softphone-in-focus"] = () => new EventSoftphoneInFocus(),
            ["log"] = () => new EventLog(),
            ["power-mode-change"] = () => new EventPowerModeChange(),
            ["gnp-input"] = () => new EventGnpInput(),
            ["device-scan-complete"] = () => new EventDeviceScanComplete(),
            // Call Control: DCP → SDK
            ["call-accepted"] = () => new CallAcceptedEvent(),
            ["call-rejected"] = () => new CallRejectedEvent(),
            ["end-call-requested"] = () => new EndCallRequestedEvent(),
            ["mute"] = () => new MuteEvent(),
            ["hold-requested"] = () => new HoldRequestedEvent(),
            ["resume-requested"] = () => new ResumeRequestedEvent(),
        };

        public JsonEventConverter() : base("event", EventMakers) { }

        /// <summary>
        /// Called only for unlisted names; a missing "event" key throws MissingMessageTagException
        /// instead.
        /// </summary>
        protected override EventBase MakeDefault(string key, string jsonString) => new EventUnknown(key, jsonString);
    }

}

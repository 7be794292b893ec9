/*
 * Event carrying an end-call request for call CallId on transport TransportId; TransportId maps to
 * the JSON name "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl
{
    public class EndCallRequestedEvent : EventBase
    {
        public const string EventKey = "end-call-requested";

        public EndCallRequestedEvent()
            => Event = EventKey;

        [JsonPropertyName("id")]
        public string? TransportId { get; set; }

        public string? CallId { get; set; }
    }
}

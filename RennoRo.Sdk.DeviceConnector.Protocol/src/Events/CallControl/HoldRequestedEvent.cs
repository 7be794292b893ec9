/*
 * Event carrying a hold request for call CallId on transport TransportId; TransportId maps to the
 * JSON name "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl
{
    public class HoldRequestedEvent: EventBase
    {
        public const string EventKey = "hold-requested";

        public HoldRequestedEvent()
            => Event = EventKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public string? CallId { get; set; }
    }
}

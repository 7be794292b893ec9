/*
 * Event reporting that call CallId on transport TransportId was accepted; TransportId serializes
 * under the JSON name "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl
{
    public class CallAcceptedEvent: EventBase
    {
        public const string EventKey = "call-accepted";

        public CallAcceptedEvent()
            => Event = EventKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public string? CallId { get; set; }
    }
}

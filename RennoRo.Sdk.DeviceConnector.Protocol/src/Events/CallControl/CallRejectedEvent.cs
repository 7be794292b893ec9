/*
 * Event reporting that call CallId on transport TransportId was rejected; TransportId serializes
 * under the JSON name "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl
{
    public class CallRejectedEvent: EventBase
    {
        public const string EventKey = "call-rejected";

        public CallRejectedEvent()
            => Event = EventKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public string? CallId { get; set; }
    }
}

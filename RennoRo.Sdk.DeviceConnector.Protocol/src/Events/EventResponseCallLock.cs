/*
 * Reply event for a call lock on transport TransportId (JSON "id"). Acquired is a bool that
 * defaults to false.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    using System.Text.Json.Serialization;

    public class EventResponseCallLock: EventBase 
    {
        public const string EventKey = "response-call-lock";

        public EventResponseCallLock() 
            => Event = EventKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public bool Acquired { get; set; }
    }
}

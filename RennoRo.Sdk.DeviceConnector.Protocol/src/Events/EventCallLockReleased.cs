/*
 * Event reporting that the call lock on transport TransportId was released; TransportId maps to
 * the JSON name "id".
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    using System.Text.Json.Serialization;

    public class EventCallLockReleased: EventBase
    {
        public const string EventKey = "call-lock-released";

        public EventCallLockReleased() 
            => Event = EventKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
    }
}

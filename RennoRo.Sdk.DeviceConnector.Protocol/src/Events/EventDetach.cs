/*
 * Event for a removed device, naming it by Id and SerialNumber. Unlike TransportId in EventAttach,
 * Id has no JsonPropertyName.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class EventDetach: EventBase 
    {
        public const string EventKey = "detach";

        public EventDetach() 
            => Event = EventKey;
        
        public string? Id { get; set; }
        
        public string? SerialNumber { get; set; }
    }
}

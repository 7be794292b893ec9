/*
 * Reply event pairing a Token with an int Value, the same field types used by
 * ActionRequestHidFeature and ActionSetHidFeature.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class EventResponseHidFeature: EventBase
    {
        public const string EventKey = "response-hid-feature";

        public EventResponseHidFeature() 
            => Event = EventKey;
        
        public string? Token { get; set; }
        
        public int Value { get; set; }
    }
}

/*
 * Reply event carrying only a Token; unlike the gnp lock actions, it has no Id.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class EventResponseGnpLock: EventBase 
    {
        public const string EventKey = "response-gnp-lock";

        public EventResponseGnpLock() 
            => Event = EventKey;
        
        public string? Token { get; set; }
    }
}

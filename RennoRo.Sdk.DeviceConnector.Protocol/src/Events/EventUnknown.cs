/*
 * Event whose key comes from the caller; it keeps the message as raw JsonString, with no parsed
 * fields.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class EventUnknown: EventBase
    {
        public string JsonString { get; }

        public EventUnknown(string eventKey, string jsonString)
        {
            Event = eventKey;
            JsonString = jsonString;
        }
    }
}

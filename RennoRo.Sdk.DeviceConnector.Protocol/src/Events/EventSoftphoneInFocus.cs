/*
 * Event with a single InFocus flag, serialized under the all-lowercase JSON name "infocus"; it
 * defaults to false.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    using System.Text.Json.Serialization;

    public class EventSoftphoneInFocus: EventBase 
    {
        public const string EventKey = "softphone-in-focus";

        public EventSoftphoneInFocus() 
            => Event = EventKey;
        
        [JsonPropertyName("infocus")]
        public bool InFocus { get; set; }
    }
}

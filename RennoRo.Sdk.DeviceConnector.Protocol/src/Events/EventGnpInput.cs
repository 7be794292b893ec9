/*
 * Event carrying raw CommandData bytes for transport TransportId (JSON "id"). It has the same two
 * fields as ActionGnpOutput.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    using System.Text.Json.Serialization;

    public class EventGnpInput: EventBase
    {
        public const string EventKey = "gnp-input";

        public EventGnpInput() 
            => Event = EventKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public byte[]? CommandData { get; set; }
    }
}

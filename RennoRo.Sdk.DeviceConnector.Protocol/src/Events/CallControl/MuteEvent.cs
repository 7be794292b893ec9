/*
 * Event reporting mute state through IsMuted for transport TransportId (JSON "id"). Its key "mute"
 * is the same string as MuteAction's key.
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl
{
    public class MuteEvent : EventBase
    {
        public const string EventKey = "mute";

        public MuteEvent()
            => Event = EventKey;

        [JsonPropertyName("id")]
        public string? TransportId { get; set; }

        public bool IsMuted { get; set; }
    }
}

/*
 * Event carrying a resume request for call CallId on transport TransportId; TransportId maps to
 * the JSON name "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl
{
    public class ResumeRequestedEvent : EventBase
    {
        public const string EventKey = "resume-requested";

        public ResumeRequestedEvent()
            => Event = EventKey;

        [JsonPropertyName("id")]
        public string? TransportId { get; set; }

        public string? CallId { get; set; }
    }
}

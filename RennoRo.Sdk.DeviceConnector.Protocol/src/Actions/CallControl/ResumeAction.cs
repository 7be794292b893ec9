/*
 * Call-control action resuming call CallId on transport TransportId; TransportId serializes under
 * the JSON name "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class ResumeAction : ActionBase
    {
        public const string ActionKey = "resume";

        public ResumeAction()
            => Action = ActionKey;

        [JsonPropertyName("id")]
        public string? TransportId { get; set; }

        public string? CallId { get; set; }
    }
}

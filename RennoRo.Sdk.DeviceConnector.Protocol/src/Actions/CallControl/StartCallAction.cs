/*
 * Call-control action starting call CallId on transport TransportId; TransportId serializes under
 * the JSON name "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class StartCallAction : ActionBase
    {
        public const string ActionKey = "start-call";

        public StartCallAction()
            => Action = ActionKey;

        [JsonPropertyName("id")]
        public string? TransportId { get; set; }

        public string? CallId { get; set; }
    }
}

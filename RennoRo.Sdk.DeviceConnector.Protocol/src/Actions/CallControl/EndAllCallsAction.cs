/*
 * Call-control action ending calls on one transport. It carries only TransportId, serialized as
 * "id", and has no CallId.
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class EndAllCallsAction: ActionBase
    {
        public const string ActionKey = "end-all-calls";

        public EndAllCallsAction()
            => Action = ActionKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
    }
}

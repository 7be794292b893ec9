/*
 * Call-control action ending the single call named by CallId on the transport in TransportId,
 * which serializes as "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class EndCallAction: ActionBase
    {
        public const string ActionKey = "end-call";

        public EndCallAction()
            => Action = ActionKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public string? CallId { get; set; }
    }
}

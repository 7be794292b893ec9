/*
 * Call-control action rejecting an incoming call, addressed by TransportId (sent as "id") and
 * CallId; both are null until set.
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class RejectIncomingCallAction: ActionBase
    {
        public const string ActionKey = "reject-incoming-call";

        public RejectIncomingCallAction()
            => Action = ActionKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public string? CallId { get; set; }
    }
}

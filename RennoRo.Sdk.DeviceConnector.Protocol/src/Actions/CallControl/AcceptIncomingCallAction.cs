/*
 * Call-control action accepting an incoming call, addressed by TransportId (sent as "id") and
 * CallId; both are null until the caller sets them.
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class AcceptIncomingCallAction: ActionBase
    {
        public const string ActionKey = "accept-incoming-call";

        public AcceptIncomingCallAction()
            => Action = ActionKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public string? CallId { get; set; }
    }
}

/*
 * Call-control action signalling incoming call CallId on transport TransportId, which is sent as
 * "id". RingTimeoutMs is an int that stays 0 when not set.
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class SignalIncomingCallAction: ActionBase
    {
        public const string ActionKey = "signal-incoming-call";

        public SignalIncomingCallAction()
            => Action = ActionKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public int  RingTimeoutMs { get; set; }
        
        public string? CallId { get; set; }
    }
}

/*
 * Call-control action unmuting transport TransportId (JSON "id"). Like MuteAction, it carries no
 * CallId.
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class UnmuteAction: ActionBase
    {
        public const string ActionKey = "unmute";

        public UnmuteAction()
            => Action = ActionKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
    }
}

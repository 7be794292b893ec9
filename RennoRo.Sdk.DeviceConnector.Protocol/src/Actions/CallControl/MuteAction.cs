/*
 * Call-control action muting transport TransportId (JSON "id"). It carries no CallId, unlike the
 * hold and resume actions.
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class MuteAction : ActionBase
    {
        public const string ActionKey = "mute";

        public MuteAction()
            => Action = ActionKey;

        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
    }
}

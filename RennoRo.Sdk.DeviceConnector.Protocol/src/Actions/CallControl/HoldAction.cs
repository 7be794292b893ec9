/*
 * Call-control action putting call CallId on hold on transport TransportId; the JSON name of
 * TransportId is "id".
 */
using System.Text.Json.Serialization;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl
{
    public class HoldAction : ActionBase
    {
        public const string ActionKey = "hold";

        public HoldAction()
            => Action = ActionKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public string? CallId { get; set; }
    }
}

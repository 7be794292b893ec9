/*
 * Action message carrying raw CommandData bytes for the transport in TransportId, which serializes
 * under the JSON name "id".
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    using System.Text.Json.Serialization;

    public class ActionGnpOutput: ActionBase
    {
        public const string ActionKey = "gnp-output";

        public ActionGnpOutput()
            => Action = ActionKey;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
        
        public byte[]? CommandData { get; set; }
    }
}

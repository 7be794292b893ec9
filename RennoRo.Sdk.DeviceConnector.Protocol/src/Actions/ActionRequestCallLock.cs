/*
 * Action message asking for the call lock on the transport in TransportId (JSON "id"). Both
 * constructors set the "request-call-lock" key, because the string one chains to this().
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    using System.Text.Json.Serialization;
    
    public class ActionRequestCallLock: ActionBase
    {
        public const string ActionKey = "request-call-lock";
        
        public ActionRequestCallLock()
            => Action = ActionKey;
        
        public ActionRequestCallLock(string transportId) : this()
            => TransportId = transportId;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
    }
}

/*
 * Action message releasing the call lock for one transport. The string constructor chains to
 * this(), so Action is set before TransportId; TransportId serializes as "id".
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    using System.Text.Json.Serialization;

    public class ActionReleaseCallLock: ActionBase
    {
        public const string ActionKey = "release-call-lock";
        
        public ActionReleaseCallLock()
            => Action = ActionKey;
        
        public ActionReleaseCallLock(string transportId) : this()
            => TransportId = transportId;
        
        [JsonPropertyName("id")]
        public string? TransportId { get; set; }
    }
}

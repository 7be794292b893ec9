/*
 * Action message writing a HID output usage, addressed by Id, UsagePage and Usage. Its Value bytes
 * go through SingleOrArrayConverter in place of System.Text.Json's default byte-array handling.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    using Serializer;
    using System.Text.Json.Serialization;

    public class ActionHidOutput: ActionBase
    {
        public const string ActionKey = "hid-output";

        public ActionHidOutput()
            => Action = ActionKey;
        
        public string? Id { get; set; }
        
        public int UsagePage { get; set; }
        
        public int Usage { get; set; }
        
        [JsonConverter(typeof(SingleOrArrayConverter))]
        public byte[] Value { get; set; }
    }
}

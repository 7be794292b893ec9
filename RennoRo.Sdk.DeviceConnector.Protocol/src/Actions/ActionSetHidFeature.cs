/*
 * Action message setting one HID feature usage, picked by UsagePage and Usage on device Id, to an
 * int Value rather than bytes.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    public class ActionSetHidFeature: ActionBase
    {
        public const string ActionKey = "set-hid-feature";

        public ActionSetHidFeature()
            => Action = ActionKey;
        
        public string? Id { get; set; }
        
        public int UsagePage { get; set; }
        
        public int Usage { get; set; }
        
        public int Value { get; set; }
    }
}

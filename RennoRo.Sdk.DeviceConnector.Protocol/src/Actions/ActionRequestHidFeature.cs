/*
 * Action message asking for the feature value of one HID usage, picked by UsagePage and Usage, on
 * device Id. EventResponseHidFeature carries a matching Token field.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    public class ActionRequestHidFeature: ActionBase
    {
        public const string ActionKey = "request-hid-feature";

        public ActionRequestHidFeature()
            => Action = ActionKey;
        
        public string? Id { get; set; }
        
        public string? Token { get; set; }
        
        public int UsagePage { get; set; }
        
        public int Usage { get; set; }
    }
}

/*
 * Action whose key comes from the caller; it keeps the message as raw JsonString and has no
 * ActionKey constant.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    public class ActionUnknown: ActionBase 
    {
        public string JsonString { get; }

        public ActionUnknown(string actionKey, string jsonString)
        {
            Action = actionKey;
            JsonString = jsonString;
        }
    }
}

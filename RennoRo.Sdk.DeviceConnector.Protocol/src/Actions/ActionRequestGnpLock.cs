/*
 * Action message requesting the gnp lock for Id, with a Token carried alongside; both default to
 * null.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions 
{
    public class ActionRequestGnpLock: ActionBase 
    {
        public const string ActionKey = "request-gnp-lock";

        public ActionRequestGnpLock()
            => Action = ActionKey;
        
        public string? Id { get; set; }
        
        public string? Token { get; set; }
    }
}

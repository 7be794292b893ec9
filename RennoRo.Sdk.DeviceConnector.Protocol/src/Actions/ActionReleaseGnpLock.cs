/*
 * Action message releasing the gnp lock named by Id, with a Token carried alongside; both are null
 * until set.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    public class ActionReleaseGnpLock: ActionBase
    {
        public const string ActionKey = "release-gnp-lock";

        public ActionReleaseGnpLock()
            => Action = ActionKey;
        
        public string? Id { get; set; }
        
        public string? Token { get; set; }
    }
}

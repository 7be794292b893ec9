/*
 * Action message keyed "use-gnp" whose Configuration starts as an empty GnpConfiguration rather
 * than null.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    public class ActionUseGnp: ActionBase
    {
        public const string ActionKey = "use-gnp";

        public ActionUseGnp()
            => Action = ActionKey;
        
        public GnpConfiguration Configuration { get; set; } = new GnpConfiguration();
    }
}

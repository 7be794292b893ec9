/*
 * Memberless type used as the Gnp entry of both feature registries.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class GnpFeatureConfiguration
    {
    }
}

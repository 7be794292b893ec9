/*
 * Memberless type that DeviceFeatureRegistry holds as its CallControl entry.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl
{
    public class CallControlFeatureConfiguration
    {
    }
}

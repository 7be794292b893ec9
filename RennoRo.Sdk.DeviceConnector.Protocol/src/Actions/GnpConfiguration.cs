/*
 * Memberless configuration type that serializes as an empty JSON object.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Actions
{
    public class GnpConfiguration
    {
    }
}

/*
 * Per-device feature set whose Gnp and CallControl entries both default to null.
 */
using RennoRo.Sdk.DeviceConnector.Protocol.Events.CallControl;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class DeviceFeatureRegistry
    {
        public GnpFeatureConfiguration? Gnp { get; set; }
        public CallControlFeatureConfiguration? CallControl { get; set; }
    }
}

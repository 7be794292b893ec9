/*
 * Feature set held by EventReady; Gnp stays null unless set.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    public class ProtocolFeatureRegistry
    {
        public GnpFeatureConfiguration? Gnp { get; set; }
    }
}
